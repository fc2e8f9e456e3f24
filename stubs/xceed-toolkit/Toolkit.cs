// Stand-in for the Xceed WPF toolkit (not served by any registry here): only the two controls and
// the members that MSMTray's XAML and code use. It is not the toolkit's code.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Holds a selected colour and raises SelectedColorChanged whenever it changes.
    /// </summary>
    public class ColorPicker : Control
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

        private static void onSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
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
