// Stand-in for AvalonDock, which no registry here serves: see DockingManager.cs.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace AvalonDock
{
    public enum DockableContentState
    {
        Docked,
        Hidden
    }

    /// <summary>
    /// A tab of a DockablePane that can be hidden and shown again.
    /// </summary>
    public class DockableContent : TabItem
    {
        public string Title
        {
            get { return Header as string; }
            set { Header = value; }
        }

        public DockableContentState State { get; private set; }

        public void Show()
        {
            Visibility = Visibility.Visible;
            State = DockableContentState.Docked;
            IsSelected = true;
        }

        /// <summary>
        /// Hides the tab and, when it was selected, selects the pane's first tab still shown.
        /// </summary>
        public void Hide()
        {
            Visibility = Visibility.Collapsed;
            State = DockableContentState.Hidden;
            Selector pane = ItemsControl.ItemsControlFromItemContainer(this) as Selector;
            if (IsSelected && pane != null)
            {
                pane.SelectedItem = pane.Items.OfType<UIElement>().FirstOrDefault(i => i.Visibility == Visibility.Visible);
            }
        }

        public void Activate()
        {
            Show();
        }
    }

    /// <summary>
    /// A tab of the manager's DocumentPane, with a button that closes it.
    /// </summary>
    public class DocumentContent : TabItem
    {
        private TextBlock title = new TextBlock();
        private DockingManager manager;

        public DocumentContent()
        {
            Button close = new Button { Content = "x", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0) };
            close.Click += delegate { manager.CloseDocument(this); };
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(title);
            header.Children.Add(close);
            Header = header;
        }

        public string Title
        {
            get { return title.Text; }
            set { title.Text = value; }
        }

        public void Show(DockingManager dockingManager)
        {
            manager = dockingManager;
            manager.DocumentPane.Items.Add(this);
        }

        /// <summary>
        /// Selects the tab and makes it the manager's active document.
        /// </summary>
        public void Activate()
        {
            IsSelected = true;
            manager.SetActiveDocument(this);
        }
    }
}
