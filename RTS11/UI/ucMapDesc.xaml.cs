/*
 * Shows a map's description, its victory conditions as bullet items, and its minimap image.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxdaBex.Map;

namespace RTS11.UI
{
    public partial class ucMapDesc : StackPanel
    {
        public ucMapDesc()
        {
            InitializeComponent();
        }

        public void setMap(Maps map)
        {
            txtDesc.Text = map.description;

            // Cleared first, so calling setMap again for another map replaces the list instead of
            // appending to it.
            vcPanel.Children.Clear();
            foreach (VictoryCondition victory in map.conditions)
            {
                vcPanel.Children.Add(new BulletListItem(victory,false,false));
            }

            imgMap.Source = map.miniSource;
        }
    }
}
