// Stand-in for the Xceed WPF toolkit (not served by any registry here): only the two controls and
// the members that MSMTray's XAML and code use. It is not the toolkit's code.
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A list of the named colours: picking one sets SelectedColor, which raises SelectedColorChanged
    /// whenever it changes; a colour set from code is shown as the selected entry.
    /// </summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, onSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedColorChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorPicker));

        public Color SelectedColor
        {
            get { return (Color)this.GetValue(SelectedColorProperty); }
            set { this.SetValue(SelectedColorProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { this.AddHandler(SelectedColorChangedEvent, value); }
            remove { this.RemoveHandler(SelectedColorChangedEvent, value); }
        }

        public ColorPicker()
        {
            foreach (PropertyInfo property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                this.addColor(property.Name, (Color)property.GetValue(null, null));
            }
            this.showColor(this.SelectedColor);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ComboBoxItem item = this.SelectedItem as ComboBoxItem;
            if (item != null)
            {
                this.SelectedColor = (Color)item.Tag;
            }
        }

        private ComboBoxItem addColor(string name, Color color)
        {
            ComboBoxItem item = new ComboBoxItem { Content = name, Tag = color, Background = new SolidColorBrush(color) };
            this.Items.Add(item);
            return item;
        }

        /// <summary>
        /// Selects the entry of the colour, adding one for a colour that has no name.
        /// </summary>
        private void showColor(Color color)
        {
            foreach (ComboBoxItem item in this.Items)
            {
                if ((Color)item.Tag == color)
                {
                    this.SelectedItem = item;
                    return;
                }
            }
            this.SelectedItem = this.addColor(color.ToString(), color);
        }

        private static void onSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
            picker.showColor((Color)e.NewValue);
            picker.RaiseEvent(new RoutedPropertyChangedEventArgs<Color>((Color)e.OldValue, (Color)e.NewValue, SelectedColorChangedEvent));
        }
    }

    /// <summary>
    /// A text box with a watermark: a hint shown while it is empty.
    /// </summary>
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(object), typeof(WatermarkTextBox), new PropertyMetadata(null));

        public object Watermark
        {
            get { return this.GetValue(WatermarkProperty); }
            set { this.SetValue(WatermarkProperty, value); }
        }
    }
}
