/*
 * Builds a GridView's column set from a DataTable's schema: one bound text column per data column,
 * then optional select, edit and delete link columns. The caller creates it with the grid and the
 * table, sets the add flags, texts and headers, and then calls Populate. Binding the data stays
 * with the caller, as the transactions page does by setting DataSource and calling DataBind
 * afterwards.
 */
using System.Data;
using System.Web.UI.WebControls;

namespace pridator.DAL
{
    #region Class TELRIRAGridEx
    public class TELRIRAGridEx
    {
        private GridView gv;

        private DataTable table;

        public bool addSelect { get; set; }

        public string txtSelect { get; set; }

        public string hdrSelect { get; set; }

        public bool addEdit { get; set; }

        public string txtEdit { get; set; }

        public string hdrEdit { get; set; }

        public bool addDelete { get; set; }

        public string txtDelete { get; set; }

        public string hdrDelete { get; set; }

        /// <summary>
        /// By default all three command columns are off, with upper-case link texts and a shared
        /// COMMAND header. Change these before Populate, because it reads them only once.
        /// </summary>
        public TELRIRAGridEx(GridView gridview, DataTable table)
        {
            gv = gridview;
            this.table = table;
            this.addSelect = false;
            this.txtSelect = "SELECT";
            this.addEdit = false;
            this.txtEdit = "EDIT";
            this.addDelete = false;
            this.txtDelete = "DELETE";

            this.hdrSelect = this.hdrEdit = this.hdrDelete = "COMMAND";
        }

        public void Populate()
        {
            // Clearing first removes any columns declared for the grid, so repeated calls rebuild
            // the set rather than duplicate it.
            gv.Columns.Clear();
            BoundField cb;
            
            // Columns appear in table column order, so a column's cell index in each row equals
            // its DataColumn index. The transactions page relies on this.
            foreach (DataColumn col in table.Columns)
            {
                cb = new BoundField();
                cb.DataField = col.ColumnName;
                cb.HeaderText = col.ColumnName;
                gv.Columns.Add(cb);
            }

            if (this.addSelect)
            {
                CommandField select = new CommandField();
                select.ButtonType = ButtonType.Link;
                select.SelectText = txtSelect;
                select.ShowSelectButton = true;
                select.HeaderText = this.hdrSelect;

                gv.Columns.Add(select);
            }

            if (this.addEdit)
            {
                CommandField edit = new CommandField();
                edit.ButtonType = ButtonType.Link;
                edit.EditText = txtEdit;
                edit.ShowEditButton = true;
                // Each command column shows just one button, so edit and delete can be placed and
                // titled separately.
                edit.ShowDeleteButton = false;
                edit.HeaderText = this.hdrEdit;
                edit.ControlStyle.BorderStyle = BorderStyle.None;

                gv.Columns.Add(edit);
            }

            if (this.addDelete)
            {
                CommandField del = new CommandField();
                del.ButtonType = ButtonType.Link;
                del.DeleteText = txtDelete;
                del.ShowDeleteButton = true;
                del.ShowEditButton = false;
                del.ShowHeader = true;
                del.HeaderText = this.hdrDelete;

                gv.Columns.Add(del);
            }
    
        }
    }
    #endregion
}
