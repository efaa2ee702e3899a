/*
 * Holds a target that is either a fixed point or a sprite. When a sprite is set, Position follows
 * that sprite's current position, so moving targets are tracked. Implicit conversions let a Point
 * or a MySprite be passed wherever a Target is expected.
 */
using System.Windows;
using IxdaBex.Sprites;

namespace IxdaBex.Helper {
    public class Target {
        /// <summary>
        /// (-1, -1) is the value for "no point"; a Target built from a sprite keeps it as its
        /// stored point.
        /// </summary>
        public static Point NoPoint = new Point(-1, -1);
        private MySprite m_targetSprite;
        private Point m_targetPoint = NoPoint;

        public Point Position {
            // The stored point is written even when a sprite is set, but the getter ignores it
            // while the sprite is non-null.
            set {
                m_targetPoint = value;
            }
            get {
                if (m_targetSprite != null) {
                    return m_targetSprite.Position;
                }
                else {
                    return m_targetPoint;
                }
            }
        }
        public MySprite sprite {
            get {
                return m_targetSprite;
            }
        }
        public bool isSprite {
            get {
                return sprite != null;
            }
        }

        private Target() {
        }

        public Target(Point targetPoint) {
            this.m_targetPoint = targetPoint;
        }

        public Target(MySprite targetSprite) {
            this.m_targetSprite = targetSprite;
        }

        /// <summary>
        /// The new Target refers to the same sprite object; only the reference is copied.
        /// </summary>
        public Target Copy() {
            return new Target {
                m_targetPoint = this.m_targetPoint,
                m_targetSprite = this.m_targetSprite
            };
        }

        public static implicit operator Target(Point value) {
            return new Target(value);
        }

        public static implicit operator Target(MySprite value) {
            return new Target(value);
        }
    }
}
