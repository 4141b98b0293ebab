/*
 * Holds one filter condition: the parameter name and column it targets, the AND/OR and comparison
 * operators, the value, a display string and a group id. Equality compares ParameterName alone and
 * is case-sensitive, so anything using Equals treats two parameters with the same name as one.
 */
using System;

namespace IXVATO
{
    public class Parameter:IEquatable<Parameter>
    {
        #region "  ==  " + ParameterName
        private String _ParameterName;
        public String ParameterName
        {
            get { return _ParameterName; }
            set { _ParameterName = value; }
        }
        #endregion		
        #region "  ==  " + ConditionalOperator
        private Operator.Conditional _ConditionalOperator;
        public Operator.Conditional ConditionalOperator
        {
            get { return _ConditionalOperator; }
            set { _ConditionalOperator = value; }
        }

        #endregion
        #region "  ==  " + RationalOperator
        private Operator.Rational _RationalOperator;
        public Operator.Rational RationalOperator
        {
            get { return _RationalOperator; }
            set { _RationalOperator = value; }
        }

        #endregion		
        #region "  ==  " + Column
        private Column _Column;	
        public Column Column
        {
            get { return _Column; }
            set { _Column = value; }
        }
        #endregion
        #region "  ==  " + Value
        private Object _Value;
        public Object Value
        {
            get { return _Value; }
            // Like values are wrapped in percent signs when set, so RationalOperator must be
            // assigned first; "abc" is stored as "%abc%", and null becomes "%%".
            set {
                _Value = value;
                if (RationalOperator == Operator.Rational.like)
                    _Value = "%" + value + "%";
            }
        }
        #endregion
        #region "  ==  " + DisplayValue
        private String _DisplayValue;
        public String DisplayValue
        {
            get { return _DisplayValue; }
            set { _DisplayValue = value; }
        }
        #endregion
        #region "  ==  " + GroupID
        /// <summary>
        /// -1 is the default group id, the same value the callers pass.
        /// </summary>
        private int _GroupID = -1;
        public int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        } 
        #endregion

        #region IEquatable
        public bool Equals(Parameter other)
        {
            if (other == null) return false;
            return (ParameterName == other.ParameterName);
        }
        #endregion
    }
}
