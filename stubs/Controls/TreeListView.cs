/*
 * Stand-in for the commercial control TreeListView (not to be had), in list mode only: a ListView
 * whose rows (nodes) hold cells. Cell 0 of a node is its button cell (no column when NoButtonColumn),
 * cell 1 the node's text, the cells added later the next columns. A cell with Editor.TextBox is edited
 * in place (click on it; Enter or leaving accepts, Escape cancels, Tab accepts and moves to the next
 * editable cell); the accepted text goes through the cell's ValidateMethod (FocusedCell being that
 * cell), whose answer (null = valid) is sent to StatusBarMessageMethod. Cells are drawn in their ForeBrush.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class TreeListView : ListView
{
    public delegate void StatusBarMessageDelegate(string sMessage, bool bError);

    public enum Editor
    {
        None,
        TextBox
    }

    private readonly TextBox editBox = new EditBox { Visible = false, BorderStyle = BorderStyle.FixedSingle };
    private Node.Cell editedCell;

    public TreeListView()
    {
        Nodes = new NodeCollection(this);
        editBox.KeyDown += EditBox_KeyDown;
        editBox.Leave += (s, e) => EndEdit(true);
    }

    public event StatusBarMessageDelegate StatusBarMessageMethod;

    public NodeCollection Nodes { get; private set; }
    public Node.Cell FocusedCell { get; set; }
    public bool ListMode { get; set; }
    public bool NoButtonColumn { get; set; }
    public bool SelectableButtonColumn { get; set; }
    public bool TabExits { get; set; }
    public Font TextFont { get; set; }
    public Color TreeColor { get; set; }
    public Color FocusRectangleColor { get; set; }
    public Color GridColor { get; set; }
    public Color SelectedCellFocusedBackColor { get; set; }
    public Color SelectedCellNotFocusedBackColor { get; set; }
    public Color SelectedEditableCellBackColor { get; set; }
    public Color SelectionBackColor { get; set; }
    public Color SelectionForeColor { get; set; }
    public Color DropHighlightBackBrush { get; set; }
    public Node.Cell DropHighlightCell { get; set; }
    public ImageList CellImageList { get; set; }

    private int FirstShownCell
    {
        get { return NoButtonColumn ? 1 : 0; }
    }

    /// <summary>Starts editing <paramref name="cell"/> in place when it has a text box editor.</summary>
    public void BeginEdit(Node.Cell cell)
    {
        EndEdit(true);
        FocusedCell = cell;
        if (cell.Editor != Editor.TextBox || cell.SubItem == null) return;
        editedCell = cell;
        // On the form, over the list: Mono draws a list's rows above the list's own child controls.
        Form form = FindForm();
        if (editBox.Parent == null) form.Controls.Add(editBox);
        Rectangle bounds = form.RectangleToClient(RectangleToScreen(cell.SubItem.Bounds));
        editBox.SetBounds(bounds.X, bounds.Y, Math.Max(bounds.Width, 40), bounds.Height);
        editBox.Text = cell.Text;
        editBox.Visible = true;
        editBox.BringToFront();
        editBox.Focus();
        editBox.SelectAll();
    }

    private void EndEdit(bool accept)
    {
        Node.Cell cell = editedCell;
        if (cell == null) return;
        editedCell = null;
        editBox.Visible = false;
        if (!accept) return;
        object value = editBox.Text;
        FocusedCell = cell;
        string error = cell.Validate(ref value, value as string != cell.Text);
        cell.Text = value as string ?? cell.Text;
        if (StatusBarMessageMethod != null) StatusBarMessageMethod(error ?? string.Empty, error != null);
    }

    private void EditBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
        {
            EndEdit(e.KeyCode == Keys.Enter);
            Focus();
            e.Handled = e.SuppressKeyPress = true;
        }
        else if (e.KeyCode == Keys.Tab)
        {
            Node.Cell cell = editedCell;
            EndEdit(true);
            Node.Cell next = cell.Next(e.Shift ? -1 : 1);
            if (next != null) BeginEdit(next);
            else if (TabExits) Parent.SelectNextControl(this, !e.Shift, true, true, true);
            e.Handled = e.SuppressKeyPress = true;
        }
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        ListViewHitTestInfo hit = HitTest(e.Location);
        if (hit.Item == null || hit.SubItem == null) return;
        Node node = hit.Item.Tag as Node;
        int index = hit.Item.SubItems.IndexOf(hit.SubItem) + FirstShownCell;
        if (node != null && index < node.Cells.Count) BeginEdit(node.Cells[index]);
    }

    protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
    {
        e.DrawDefault = true;
        base.OnDrawColumnHeader(e);
    }

    protected override void OnDrawItem(DrawListViewItemEventArgs e)
    {
        e.DrawDefault = true;
        base.OnDrawItem(e);
    }

    protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
    {
        e.DrawDefault = true;
        base.OnDrawSubItem(e);
    }

    /// <summary>The in-place editor: takes Enter, Escape and Tab itself, before the dialog's buttons and focus moves do.</summary>
    private class EditBox : TextBox
    {
        protected override bool IsInputKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            return key == Keys.Enter || key == Keys.Escape || key == Keys.Tab || base.IsInputKey(keyData);
        }
    }

    public class NodeCollection
    {
        private readonly TreeListView owner;
        private readonly List<Node> nodes = new List<Node>();

        internal NodeCollection(TreeListView owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return nodes.Count; }
        }

        public Node this[int index]
        {
            get { return nodes[index]; }
        }

        /// <summary>Adds a row whose text cell (cell 1) holds <paramref name="text"/>.</summary>
        public Node Add(string text)
        {
            Node node = new Node(owner, nodes.Count);
            nodes.Add(node);
            owner.Items.Add(node.Item);
            node.Cells.Add(string.Empty);
            node.Cells.Add(text);
            return node;
        }
    }

    public class Node
    {
        internal readonly TreeListView Owner;
        internal readonly ListViewItem Item = new ListViewItem { UseItemStyleForSubItems = false };
        internal readonly int Index;

        internal Node(TreeListView owner, int index)
        {
            Owner = owner;
            Index = index;
            Item.Tag = this;
            Cells = new CellCollection(this);
        }

        public CellCollection Cells { get; private set; }

        public class CellCollection
        {
            private readonly Node node;
            private readonly List<Cell> cells = new List<Cell>();

            internal CellCollection(Node node)
            {
                this.node = node;
            }

            public int Count
            {
                get { return cells.Count; }
            }

            public Cell this[int index]
            {
                get { return cells[index]; }
            }

            /// <summary>Adds a cell (the next column) holding <paramref name="text"/>.</summary>
            public Cell Add(string text)
            {
                int shown = cells.Count - node.Owner.FirstShownCell;
                ListViewItem.ListViewSubItem subItem = shown < 0 ? null : shown == 0 ? node.Item.SubItems[0] : node.Item.SubItems.Add(string.Empty);
                Cell cell = new Cell(node, cells.Count, subItem) { Text = text };
                cells.Add(cell);
                return cell;
            }
        }

        public class Cell
        {
            public delegate string ValidateDelegate(ref object value, object tag, int index, bool bModified);

            private readonly Node node;
            private readonly int index;
            private string text = string.Empty;
            private Brush foreBrush = Brushes.Black;
            internal readonly ListViewItem.ListViewSubItem SubItem;

            internal Cell(Node node, int index, ListViewItem.ListViewSubItem subItem)
            {
                this.node = node;
                this.index = index;
                SubItem = subItem;
            }

            public event ValidateDelegate ValidateMethod;

            public Editor Editor { get; set; }
            public object Tag { get; set; }

            public string Text
            {
                get { return text; }
                set
                {
                    text = value ?? string.Empty;
                    if (SubItem != null) SubItem.Text = text;
                }
            }

            public Brush ForeBrush
            {
                get { return foreBrush; }
                set
                {
                    foreBrush = value;
                    SolidBrush solid = value as SolidBrush;
                    if (SubItem != null && solid != null) SubItem.ForeColor = solid.Color;
                    node.Owner.Invalidate();
                }
            }

            internal string Validate(ref object value, bool modified)
            {
                return ValidateMethod == null ? null : ValidateMethod(ref value, Tag, index, modified);
            }

            /// <summary>The next (or previous) editable cell, row after row.</summary>
            internal Cell Next(int step)
            {
                NodeCollection nodes = node.Owner.Nodes;
                int row = node.Index, col = index;
                while (true)
                {
                    col += step;
                    if (col < 0 || col >= nodes[row].Cells.Count)
                    {
                        row += step;
                        if (row < 0 || row >= nodes.Count) return null;
                        col = step > 0 ? 0 : nodes[row].Cells.Count - 1;
                    }
                    Cell cell = nodes[row].Cells[col];
                    if (cell.Editor == Editor.TextBox) return cell;
                }
            }
        }
    }
}
