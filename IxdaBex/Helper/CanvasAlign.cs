/*
 * Places an element inside its parent Canvas by setting Canvas.Left and Canvas.Top from the
 * explicit Width and Height of the parent and of the element. The parent must be a Canvas, or the
 * cast throws InvalidCastException. An element with no parent is left alone. Alignment values not
 * named in a switch, such as Stretch, change nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxdaBex.Helper {
    public class CanvasAlign {

        public static void setAlign(FrameworkElement elem, HorizontalAlignment halign, VerticalAlignment valign) {
            setHAlign(elem, halign);
            setVAlign(elem, valign);
        }

        public static void setVAlign(FrameworkElement elem, VerticalAlignment valign) {
            if(elem.Parent == null) {
                return;
            }
            switch(valign) {
                case VerticalAlignment.Center:
                    // For example, a parent 200 high and an element 50 high give a top of 75.
                    Canvas.SetTop(elem, (((Canvas)elem.Parent).Height - elem.Height) / 2);
                    break;
                case VerticalAlignment.Top:
                    Canvas.SetTop(elem, 0);
                    break;
                case VerticalAlignment.Bottom:
                    Canvas.SetTop(elem, ((Canvas)elem.Parent).Height - elem.Height);
                    break;
            }
        }

        public static void setHAlign(FrameworkElement elem, HorizontalAlignment halign) {
            if(elem.Parent == null) {
                return;
            }
            switch(halign) {
                case HorizontalAlignment.Center:
                    Canvas.SetLeft(elem, (((Canvas)elem.Parent).Width - elem.Width) / 2);
                    break;
                case HorizontalAlignment.Left:
                    Canvas.SetLeft(elem, 0);
                    break;
                case HorizontalAlignment.Right:
                    // Puts the element's right edge on the parent's right edge. For example,
                    // widths 200 and 50 give a left of 150.
                    Canvas.SetLeft(elem, ((Canvas)elem.Parent).Width - elem.Width);
                    break;
            }
        }
    }
}
