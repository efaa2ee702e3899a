/*
 * Shows one text through two text blocks, txt1 and txt2, and both receive every text and font size
 * set here. The getters return the last value stored through these setters, so FontSize reads 0
 * until it is set, whatever the blocks start with.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RTS11.UI
{
    public partial class UnderlinedText : Grid
    {
        private String text;
        private int fontSize;

        public String Text
        {
            set
            {
                text = value;
                txt1.Text = value;
                txt2.Text = value;
            }
            get
            {
                return this.text;
            }
        }

        public int FontSize
        {
            set
            {
                fontSize = value;
                txt1.FontSize = value;
                txt2.FontSize = value;
            }
            get
            {
                return this.fontSize;
            }
        }
        
        public UnderlinedText()
        {
            InitializeComponent();
        }
    }
}
