/*
 * Converts the filter operator enums into SQL fragments and into display text, and converts list
 * indexes back into the enums. The SQL fragments for like, not like, IS NULL, AND and OR have
 * spaces around them so they can sit directly between operands, while the comparison symbols have
 * none. The translated forms take words from Language for like, not like, and and or, and show
 * NULL without IS. Unknown values fall back to equal, AND or an empty string.
 */
using System;
using System.Text;

namespace IXVATO
{
    public static class Operator
    {
        public enum Conditional { AND, OR };
        /// <summary>
        /// IntToRational maps 0 to 8 onto these members in this order, so reordering or inserting
        /// members changes what stored indexes mean.
        /// </summary>
        public enum Rational { equal, unequal, bigger, smaller, like, notlike, NULL, biggerequal, smallerequal };
        public static String RationalToString(Rational rational)
        {
            switch (rational) {
                case (Rational.equal):
                    return "=";
                case (Rational.unequal):
                    return "<>";
                case (Rational.bigger):
                    return ">";
                case (Rational.smaller):
                    return "<";
                case (Rational.like):
                    return " Like ";
                case (Rational.notlike):
                    return " NOT Like ";
                // IS NULL takes no right-hand value.
                case (Rational.NULL):
                    return " IS NULL ";
                case (Rational.biggerequal):
                    return ">=";
                case (Rational.smallerequal):
                    return "<=";
			    default:
				    return String.Empty;
			}
        }
        public static String ConditionalToString(Conditional conditional)
        {
            switch (conditional) {
                case (Conditional.AND):
                    return " AND ";
                case (Conditional.OR):
                    return " OR ";
                default:
                    return String.Empty;
            }
        }
        public static String RationalToTranslatedString(Rational rational)
        {
            switch (rational)
            {
                case (Rational.equal):
                    return "=";
                case (Rational.unequal):
                    return "<>";
                case (Rational.bigger):
                    return ">";
                case (Rational.smaller):
                    return "<";
                case (Rational.like):
                    return Language.GetString(LStrings.Like);
                case (Rational.notlike):
                    return Language.GetString(LStrings.NotLike);
                case (Rational.NULL):
                    return "NULL";
                case (Rational.biggerequal):
                    return ">=";
                case (Rational.smallerequal):
                    return "<=";
                default:
                    return String.Empty;
            }
        }
        public static String ConditionalToTranslatedString(Conditional conditional)
        {
            switch (conditional)
            {
                case (Conditional.AND):
                    return Language.GetString(LStrings.And);
                case (Conditional.OR):
                    return Language.GetString(LStrings.Or);
                default:
                    return String.Empty;
            }
        }
        /// <summary>
        /// Example: 4 gives like, while 9 or -1 fall through to equal, so an index outside 0 to 8
        /// becomes an equality test.
        /// </summary>
        public static Rational IntToRational(int index)
        {
            switch (index) {
                case 0 :
                    return Rational.equal;
                case 1 :
                    return Rational.unequal;
                case 2 :
                    return Rational.bigger;
                case 3 :
                    return Rational.smaller;
                case 4 :
                    return Rational.like;
                case 5 :
                    return Rational.notlike;
                case 6 :
                    return Rational.NULL;
                case 7 :
                    return Rational.biggerequal;
                case 8 :
                    return Rational.smallerequal;
			    default:
				    return Rational.equal;
			}
        }
        /// <summary>
        /// Any index other than 1 gives AND.
        /// </summary>
        public static Conditional IntToContidional(int index)
        {
            switch (index) {
                case 0 :
                    return Conditional.AND;
                case 1 :
                    return Conditional.OR;
                default :
                    return Conditional.AND;
            }
        }
    }
}
