// Stand-in for AvalonDock, which no registry here serves: a plain tabbed layout with only the
// members that the program uses; no drag-and-drop docking, floating windows or saved layouts.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace AvalonDock
{
    /// <summary>
    /// Holds the layout as its content and tracks the active document of its DocumentPane.
    /// </summary>
    public class DockingManager : ContentControl
    {
        public event EventHandler ActiveDocumentChanged;

        public event EventHandler DocumentClosing;

        public DocumentContent ActiveDocument { get; private set; }

        internal DocumentPane DocumentPane
        {
            get { return Find<DocumentPane>(Content); }
        }

        internal void SetActiveDocument(DocumentContent document)
        {
            if (ActiveDocument != document)
            {
                ActiveDocument = document;
                if (ActiveDocumentChanged != null) ActiveDocumentChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The closing document is the active one while DocumentClosing runs; the pane then selects
        /// the next document, which becomes active.
        /// </summary>
        internal void CloseDocument(DocumentContent document)
        {
            document.Activate();
            if (DocumentClosing != null) DocumentClosing(this, EventArgs.Empty);
            DocumentPane.Items.Remove(document);
            SetActiveDocument(DocumentPane.SelectedItem as DocumentContent);
        }

        internal static T FindParent<T>(DependencyObject node) where T : class
        {
            while (node != null && !(node is T))
            {
                node = LogicalTreeHelper.GetParent(node);
            }
            return node as T;
        }

        private static T Find<T>(object node) where T : class
        {
            if (node is T) return (T)node;
            DependencyObject element = node as DependencyObject;
            if (element == null) return null;
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                T found = Find<T>(child);
                if (found != null) return found;
            }
            return null;
        }
    }

    /// <summary>
    /// Lays its children out in one row (Horizontal) or one column (Vertical), in equal parts.
    /// </summary>
    public class ResizingPanel : UniformGrid
    {
        public ResizingPanel()
        {
            Orientation = Orientation.Horizontal;
        }

        public Orientation Orientation
        {
            get { return Rows == 1 ? Orientation.Horizontal : Orientation.Vertical; }
            set
            {
                Rows = value == Orientation.Horizontal ? 1 : 0;
                Columns = value == Orientation.Horizontal ? 0 : 1;
            }
        }
    }

    /// <summary>
    /// Shows its documents as tabs; the selected tab is the manager's active document.
    /// </summary>
    public class DocumentPane : TabControl
    {
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            DockingManager manager = DockingManager.FindParent<DockingManager>(this);
            if (manager != null) manager.SetActiveDocument(SelectedItem as DocumentContent);
        }
    }

    /// <summary>
    /// Shows its DockableContent items as tabs.
    /// </summary>
    public class DockablePane : TabControl
    {
    }
}
