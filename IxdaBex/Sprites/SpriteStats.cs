/*
 * Holds the stats and images of one sprite type in one colour. defaultStats comes either from the
 * account's mod results or from GlobalSpriteData. researchStats starts at zero and is added on top
 * by getStats. The main image is frame [0, 0] of the sprite data. When a type has no death
 * animation, the shared bldDeath data is used instead.
 */
using System.Windows.Media.Imaging;
using IxdaBex.Helper;
using IxdaBex.Images;

namespace IxdaBex.Sprites {
    public class SpriteStats {
        public const int HpPerRepair = 10;

        #region Properties
        /// <summary>
        /// Reads only the default value and truncates it to int, so research bonuses do not change
        /// MaxHp or MaxMp.
        /// </summary>
        public int MaxHp {
            get { return (int)defaultStats[(int)BattleStats.StatsEnum.MaxHp]; }
        }
        public int MaxMp {
            get { return (int)defaultStats[(int)BattleStats.StatsEnum.MaxMp]; }
        }
        #endregion
        public ImageData imageData;
        public WriteableBitmap mainImage;
        public ImageData deathData;
        
        public int Id;
        /// <summary>
        /// Indexed by BattleStats.StatsEnum cast to int.
        /// </summary>
        public double[] defaultStats = new double[(int)BattleStats.StatsEnum.Last];
        public double[] researchStats = new double[(int)BattleStats.StatsEnum.Last];
        public SpriteStats(int spriteId, MyColoredImage.SpriteColour spriteColour, bool useModStats) {
            Id = spriteId;
            imageData = MyImages.Instance.getSpriteData(
                spriteColour,
                Id
                );
            mainImage = imageData.bmp[0, 0];

            GlobalSpriteData data = GlobalSpriteData.get(Id);
            for(int i = 0; i < (int)BattleStats.StatsEnum.Last; i++) {
                // useModStats picks the account's modified values for every stat; otherwise every
                // stat comes from the global defaults for this Id.
                if(useModStats) {
                    defaultStats[i] = Players.Account.Instance.getModResult(Id, (BattleStats.StatsEnum)i);
                }
                else {
                    defaultStats[i] = data.defaultStats[i];
                }
            }

            deathData = MyImages.Instance.getDeathData(Id, spriteColour);
            if(deathData == null) {
                deathData = MyImages.Instance.bldDeath;
            }
        }

        /// <summary>
        /// For example, default 20 plus research 3 gives 23.
        /// </summary>
        public double getStats(BattleStats.StatsEnum statsEnum) {
            return defaultStats[(int)statsEnum] + researchStats[(int)statsEnum];
        }
    }
}
