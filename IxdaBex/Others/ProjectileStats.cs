/*
 * Holds a projectile's image data, size and speed, set once through the constructor.
 */
using IxdaBex.Images;

namespace IxdaBex.Others
{
    public class ProjectileStats
    {
        public ImageData data;
        public int size;
        public double speed;

        public ProjectileStats(ImageData data, int size, double speed)
        {
            this.data = data;
            this.size = size;
            this.speed = speed;
        }

    }
}
