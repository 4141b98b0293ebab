using System.Windows.Forms;

namespace IXVATO
{
    public static class ComboBoxAdapter
    {
        /// <summary>
        /// equalises complete source of empty ComboBox
        /// </summary>
        /// <param name="cboEmpty">empty ComboBox</param>
        /// <param name="cboFull">ComboBox with source</param>
        public static void EqualiseComboBoxes(ComboBox cboEmpty,ComboBox cboFull)
        {
            // DataSource is copied by reference; the empty box gets its own BindingContext, so the
            // two boxes keep their own currency position on the shared source.
            cboEmpty.BindingContext = new BindingContext();
            cboEmpty.DataSource = cboFull.DataSource;
            cboEmpty.ValueMember = cboFull.ValueMember;
            cboEmpty.DisplayMember = cboFull.DisplayMember;
            cboEmpty.DropDownStyle = cboFull.DropDownStyle;
            cboEmpty.AutoCompleteMode = cboFull.AutoCompleteMode;
            cboEmpty.AutoCompleteSource = cboFull.AutoCompleteSource;
            cboEmpty.AutoCompleteCustomSource = cboFull.AutoCompleteCustomSource;
        }
    }
}
