/*
 * Process-wide account record of per-sprite-type stat modifiers that can be saved to and loaded
 * from text. Instance creates the single object the first time it is read. Save writes one row per
 * sprite id, separated by ';', with cells separated by ':'; Load splits the same text back into
 * the table. getModResult combines a sprite's default stats with these modifiers: it adds them for
 * MagAtk and Def and multiplies them for every other stat.
 */
using System;
using System.Linq;
using System.Windows;
using IxdaBex.Images;
using IxdaBex.Mouse;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Collections.Generic;
using IxdaBex.Commands;
using IxdaBex.Map;
using IxdaBex.Sprites;

namespace IxdaBex.Players
{
    public class Account
    {
        public double[,] modStats;

        public MyColoredImage.SpriteColour colour = MyColoredImage.SpriteColour.Blue;
        public MyColoredImage.SpriteColour AIcolour;

        static Account _Instance;
        public static Account Instance
        {
            get
            {
                // The object is created lazily on the first read and reused after that.
                if (_Instance == null)
                {
                    _Instance = new Account();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain an Account.
        /// </summary>
        Account()
        {
            // Rows are sprite ids and columns are StatsEnum values before Last; every cell starts
            // neutral: 0 for MagAtk and Def, which are added, and 1 for the multiplied stats.
            modStats = new double[GlobalSpriteData.Size, (int)BattleStats.StatsEnum.Last];
            for (int i = 0; i < GlobalSpriteData.Size; i++)
            {
                for (int j = 0; j < (int)BattleStats.StatsEnum.Last; j++)
                {
                    modStats[i, j] = (j == (int)BattleStats.StatsEnum.MagAtk || j == (int)BattleStats.StatsEnum.Def) ? 0 : 1;
                }
            }
        }

        public void Load(string data)
        {
            string[] rows = data.Split(new char[] { ';' });
            string[][] cells = (from t in rows
                             select t.Split(new char[] { ':' })).ToArray();

            for (int i = 0; i < GlobalSpriteData.Size; i++)
            {
                for (int j = 0; j < (int)BattleStats.StatsEnum.Last; j++)
                {
                    // Only the first Size rows and Last cells are read, so the empty cells left by
                    // trailing separators are ignored. Text with fewer rows or cells throws
                    // IndexOutOfRangeException, and a non-numeric cell makes double.Parse throw.
                    modStats[i, j] = double.Parse(cells[i][j]);
                }
            }
        }

        public string Save()
        {
            string text = "";

            for (int i = 0; i < GlobalSpriteData.Size; i++)
            {
                for (int j = 0; j < (int)BattleStats.StatsEnum.Last; j++)
                {
                    text += modStats[i, j] + ":";
                }
                // String.Remove returns a new string and the result is discarded, so the trailing
                // separators stay in text.
                text.Remove(text.Length - 2);
                text += ";";
            }
            text.Remove(text.Length - 2);
            return text;
        }

        public double getModResult(int spriteId, BattleStats.StatsEnum statsEnum)
        {
            // For example, a default Def of 5 with modifier 2 gives 7, and a default Atk of 10
            // with modifier 1.5 gives 15.
            if (statsEnum == BattleStats.StatsEnum.MagAtk || statsEnum == BattleStats.StatsEnum.Def)
            {
                // Reads through Instance rather than this, which is the same object because the
                // constructor is private.
                return GlobalSpriteData.get(spriteId).defaultStats[(int)statsEnum] + Instance.modStats[spriteId, (int)statsEnum];
            }
            return GlobalSpriteData.get(spriteId).defaultStats[(int)statsEnum] * Instance.modStats[spriteId, (int)statsEnum];
        }
    }
}
