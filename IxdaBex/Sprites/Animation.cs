/*
 * Plays a sprite-sheet animation: an ImageModel shows one frame while a MyStoryboard steps through
 * the sheet's frameX frames, reporting each frame back to set the image source. Non-repeating
 * animations remove themselves when the storyboard completes; repeating ones stay until Remove is
 * called. The static animation ids and the datas table are shared lookup data and must be filled
 * before any Animation is built.
 */
using IxdaBex.Models;
using IxdaBex.Images;
using IxdaBex.Helper;

namespace IxdaBex.Sprites
{
    public class Animation
    {
        ImageModel model;
        
        public float Opacity
        {
            set
            {
                model.Opacity = value;
            }
        }
        public bool IsVisible
        {
            set
            {
                model.IsVisible = value;
            }
        }
        public System.Windows.Point Position
        {
            set
            {
                model.Position = value;
            }
        }

        MyStoryboard myStoryBoard;

        public void setTotalTime(double time)
        {
            myStoryBoard.setTotalTime(time);
        }

        public static int bldFireAnimation;
        public static int explosionAnimation;
        public static int castingAnimation;

        /// <summary>
        /// Indexed by animationId in the constructor.
        /// </summary>
        public static ImageData[] datas;

        public Animation(int animationId, float size, bool repeat, bool addToMap = false, int zMod = 999)
        {
            ImageData data = datas[animationId];

            model = new Models.ImageModel(data, size, addToMap, zMod);

            // Runs frameX frames at 50 ms each; an 8-frame sheet lasts 400 ms per cycle.
            myStoryBoard = new MyStoryboard(data.frameX, data.frameX - 1, data.frameX * 50, repeat, false);
            if (!repeat)
            {
                // Only non-repeating animations subscribe to completion, so looping ones never
                // remove themselves.
                myStoryBoard.Completed += new MyStoryboard.CompleteHandler(storyboard_Completed);
            }
            myStoryBoard.frameHandler += new MyStoryboard.FrameHandler(storyboard_frameHandler);
            myStoryBoard.Start();
        }

        void storyboard_frameHandler(int frame)
        {
            model.setSource(frame, 0);
        }

        /// <summary>
        /// Map overload: always adds the image to the map, then places it at position.
        /// </summary>
        public Animation(int animationId, double size, bool repeat, System.Windows.Point position)
            : this(animationId, (float)size, repeat, true)
        {
            model.Position = position;
        }

        public void AddToSprite(MySprite sprite, System.Windows.VerticalAlignment align = System.Windows.VerticalAlignment.Top)
        {
            // The storyboard is re-added before attaching, so an animation that was removed
            // earlier, as EffectContainer.Remove does, can play again on a sprite.
            myStoryBoard.ReAdd();
            model.AddToContainer(sprite.spriteModel, align);
        }

        void storyboard_Completed()
        {
            Remove();
        }

        public void Remove()
        {
            myStoryBoard.Remove();
            model.Remove();
        }
    }
}
