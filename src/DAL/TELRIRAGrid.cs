/*
 * Rebuilds a GridView's columns from a DataTable's schema: one bound column per table column, with
 * the column name as header text, then optional link-style select and delete command columns at
 * the end. Both Populate overloads share this flow. They differ only in where the two flags come
 * from (passed arguments or the static properties) and in the delete column's CSS classes. The
 * static flags are shared across the whole application, so a value set for one grid stays in
 * effect for later two-argument calls.
 */
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

namespace pridator.DAL
{
    public static class TELRIRAGrid
    {
        public static bool addSelect { get; set; }
        public static bool addEdit { get; set; }
        public static bool addDelete { get; set; }

        /// <summary>
        /// A call with exactly two arguments binds to the overload below, not this one, because C#
        /// prefers the candidate that needs no default values. This overload runs only when at
        /// least one flag is passed, and its parameters hide the static properties of the same
        /// names.
        /// </summary>
        public static void Populate(GridView gv, DataTable table,bool addSelect = false, bool addDelete = false)
        {
            // Clearing first lets the call repeat on postbacks without duplicating columns, and it
            // also removes any columns declared in markup. Command columns always follow the data
            // columns, so the select column's index equals table.Columns.Count.
            gv.Columns.Clear();

            foreach (DataColumn col in table.Columns)
            {
                BoundField column = new BoundField();
                column.DataField = col.ColumnName;
                column.HeaderText = col.ColumnName;

                gv.Columns.Add(column);
            }

            if (addSelect)
            {
                CommandField cfselect = new CommandField();

                cfselect.ButtonType = ButtonType.Link;
                cfselect.SelectText = "SELECT";
                cfselect.ShowSelectButton = true;
                cfselect.ShowCancelButton = false;
                cfselect.ShowDeleteButton = false;
                cfselect.ShowEditButton = false;
                cfselect.ShowHeader = true;
                cfselect.ShowInsertButton = false;
                cfselect.HeaderText = "Command";

                gv.Columns.Add(cfselect);
            }
            if (addDelete)
            {
                CommandField cfDelete = new CommandField();

                cfDelete.ButtonType = ButtonType.Link;
                // DeleteText is rendered as markup, so the delete link shows an icon element
                // instead of text.
                cfDelete.DeleteText = "<i class='fa fa-remove iq-delete' data-toggle='tooltip' data-original-title='Remove'></i>";
                cfDelete.ControlStyle.CssClass = "iq-grid-command monza";
                cfDelete.ShowSelectButton = false;
                cfDelete.ShowCancelButton = false;
                cfDelete.ShowDeleteButton = true;
                cfDelete.ShowEditButton = false;
                cfDelete.ShowHeader = true;
                cfDelete.ShowInsertButton = false;
                cfDelete.HeaderText = "";

                gv.Columns.Add(cfDelete);
            }
        }
        /// <summary>
        /// Reads addSelect and addDelete from the static properties, so set those before calling
        /// this overload.
        /// </summary>
        public static void Populate(GridView gv, DataTable table)
        {
            gv.Columns.Clear();

            foreach (DataColumn col in table.Columns)
            {
                BoundField column = new BoundField();
                column.DataField = col.ColumnName;
                column.HeaderText = col.ColumnName;

                gv.Columns.Add(column);
            }

            if (addSelect)
            {
                CommandField cfselect = new CommandField();

                cfselect.ButtonType = ButtonType.Link;
                cfselect.SelectText = "SELECT";
                cfselect.ShowSelectButton = true;
                cfselect.ShowCancelButton = false;
                cfselect.ShowDeleteButton = false;
                cfselect.ShowEditButton = false;
                cfselect.ShowHeader = true;
                cfselect.ShowInsertButton = false;
                cfselect.HeaderText = "Command";

                gv.Columns.Add(cfselect);
            }
            if (addDelete)
            {
                CommandField cfDelete = new CommandField();

                cfDelete.ButtonType = ButtonType.Link;
                cfDelete.DeleteText = "<i class='fa fa-remove iq-delete' data-toggle='tooltip' data-original-title='Remove'></i>";
                cfDelete.ControlStyle.CssClass = "iq-grid-command";
                cfDelete.ShowSelectButton = false;
                cfDelete.ShowCancelButton = false;
                cfDelete.ShowDeleteButton = true;
                cfDelete.ShowEditButton = false;
                cfDelete.ShowHeader = true;
                cfDelete.ShowInsertButton = false;
                cfDelete.HeaderText = "";

                gv.Columns.Add(cfDelete);
            }
        }
        
    }
}
