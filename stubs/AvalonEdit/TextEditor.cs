// Stand-in for AvalonEdit, which no registry here serves: a plain text box with an optional
// line-number margin, and only the members that the program uses; no syntax highlighting.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : UserControl
    {
        private TextBox textBox = new TextBox { AcceptsReturn = true, AcceptsTab = true, BorderThickness = new Thickness(0) };
        private TextBlock lineNumbers = new TextBlock { Margin = new Thickness(2, 1, 6, 0), Foreground = Brushes.Gray, TextAlignment = TextAlignment.Right, Visibility = Visibility.Collapsed };

        public TextEditor()
        {
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(lineNumbers, Dock.Left);
            panel.Children.Add(lineNumbers);
            panel.Children.Add(textBox);
            Content = new ScrollViewer { Content = panel, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            textBox.TextChanged += delegate
            {
                int count = textBox.Text.Split('\n').Length;
                lineNumbers.Text = string.Join("\n", Enumerable.Range(1, count));
            };
        }

        public string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        /// <summary>
        /// A plain property here, unlike AvalonEdit's dependency property, so it cannot be bound or
        /// styled.
        /// </summary>
        public bool IsReadOnly
        {
            get { return textBox.IsReadOnly; }
            set { textBox.IsReadOnly = value; }
        }

        public bool ShowLineNumbers
        {
            get { return lineNumbers.Visibility == Visibility.Visible; }
            set { lineNumbers.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }
    }
}
