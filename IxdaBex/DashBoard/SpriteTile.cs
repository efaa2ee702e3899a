/*
 * Dashboard tiles for sprites. Each tile records its icon, hp, mp, effect and focus values in
 * public fields. The static FullUpdate then pushes those values into each tile's SpriteTileModel.
 * Every constructed tile joins a static list until Remove or ReInit takes it out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using IxdaBex.Sprites;

namespace IxdaBex.DashBoard
{
    public class SpriteTile
    {
        public SpriteTileModel model;
        SpriteStats spriteStats;
        CustomButton.ClickHandler click;

        public BitmapImage src;
        public double hp;
        public double mp;
        public bool showNegativeEffect;
        public bool focus;

        static List<SpriteTile> list = new List<SpriteTile>();

        public SpriteTile(SpriteStats spriteStats, CustomButton.ClickHandler click)
        {
            this.spriteStats = spriteStats;
            this.click = click;
            // The icon comes from the global data for the sprite's type id, not from the
            // individual sprite.
            this.src = GlobalSpriteData.get(spriteStats.Id).Icon;
            list.Add(this);
        }

        public void Remove()
        {
            list.Remove(this);
        }

        public static void FullUpdate()
        {
            // Iterates over a snapshot, so a tile removed during the update does not break the
            // enumeration.
            foreach (var spri in list.ToArray())
            {
                // The model is created on the first FullUpdate rather than in the constructor.
                if (spri.model == null)
                    spri.model = new SpriteTileModel(spri.spriteStats, spri.click);
                spri.model.Update(spri.hp, spri.mp, spri.showNegativeEffect, spri.focus, spri.src);
            }
        }

        public static void ReInit()
        {
            list.Clear();
        }
    }
}
