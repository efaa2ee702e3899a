/*
 * Picks the icon for a stat from up to three research levels: the highest researched level's icon
 * wins, else the base image. An id of -1 marks an unused level.
 */
using System.Windows.Media.Imaging;
using IxdaBex.Players;

namespace IxdaBex.Logic
{
    /// <summary>
    /// display the correct icon according to player's current research
    /// </summary>
    public class StatsResearchIcon
    {
        BitmapImage img;
        int researchId1 = -1;
        int researchId2 = -1;
        int researchId3 = -1;

        public StatsResearchIcon(BitmapImage img, int researchId1, int researchId2, int researchId3)
        {
            this.img = img;
            this.researchId1 = researchId1;
            this.researchId2 = researchId2;
            this.researchId3 = researchId3;
        }

        /// <summary>
        /// With no research ids all three stay -1, so getIcon always returns img.
        /// </summary>
        public StatsResearchIcon(BitmapImage img)
        {
            this.img = img;
        }

        public System.Windows.Media.ImageSource getIcon(Player player)
        {
            // Checked from third to first; e.g. with levels one and two researched and three not,
            // the icon of research two is returned.
            if (researchId3 != -1 && player.getResearch(researchId3).isResearched)
            {
                return GlobalResearch.get(researchId3).Icon;
            }
            else if (researchId2 != -1 && player.getResearch(researchId2).isResearched)
            {
                return GlobalResearch.get(researchId2).Icon;
            }
            else if (researchId1 != -1 && player.getResearch(researchId1).isResearched)
            {
                return GlobalResearch.get(researchId1).Icon;
            }
            else
            {
                return img;
            }
        }
    }
}
