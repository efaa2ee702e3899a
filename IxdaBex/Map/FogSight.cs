/*
 * Holds a sight circle in fog-grid cells. It converts a map position and radius by dividing by
 * MapControl.FOGQUALITY and truncating to int. Values are set in the constructor only when isHuman
 * is true; otherwise all three stay 0 until setPosition and setRadius are called.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using IxdaBex.Helper;
using IxdaBex.Logic;
using IxdaBex.Models;
using IxdaBex.Others;
using IxdaBex.Players;
using IxdaBex.Sprites;

namespace IxdaBex.Map
{
    public class FogSight
    {
        public int X;
        public int Y;
        public int Radius;

        public FogSight(Boolean isHuman, Point position, double radius) 
        {
            if (isHuman)
            {
                setPosition(position);
                setRadius(radius);
            }
        }

        public void setPosition(Point position) 
        {
            this.X = (int)(position.X / MapControl.FOGQUALITY);
            this.Y = (int)(position.Y / MapControl.FOGQUALITY);        
        }

        public void setRadius(double radius)
        { 
            this.Radius = (int)(radius / MapControl.FOGQUALITY);
        }
    }
}
