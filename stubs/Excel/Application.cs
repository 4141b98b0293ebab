// Stand-in for Excel, the host program behind Microsoft.Office.Interop.Excel (it can't be had here, and
// Mono has no COM). Compiled into IXVATO beside the interop interfaces in Excel.cs: an Application with
// one workbook of one sheet, whose SaveAs writes a real .xlsx through DocumentFormat.OpenXml.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new WorkbookCollection(this);
        }

        public Workbooks Workbooks { get; private set; }

        public Workbook ActiveWorkbook { get; internal set; }

        /// <summary>
        /// The first sheet of the active workbook.
        /// </summary>
        public dynamic ActiveSheet
        {
            get { return ActiveWorkbook == null ? null : ActiveWorkbook.Sheet; }
        }

        public bool Visible { get; set; }

        public void Quit()
        {
            ActiveWorkbook = null;
        }
    }

    public class Workbook : _Workbook
    {
        internal Workbook()
        {
            Sheet = new Worksheet();
        }

        internal Worksheet Sheet { get; private set; }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
        }
    }

    internal class WorkbookCollection : Workbooks
    {
        readonly Application _Application;
        readonly List<Workbook> _Workbooks = new List<Workbook>();

        internal WorkbookCollection(Application application)
        {
            _Application = application;
        }

        public Workbook Add(object Template)
        {
            Workbook workbook = new Workbook();
            _Workbooks.Add(workbook);
            _Application.ActiveWorkbook = workbook;
            return workbook;
        }

        public IEnumerator GetEnumerator()
        {
            return _Workbooks.GetEnumerator();
        }
    }
}
