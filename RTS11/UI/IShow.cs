/*
 * Declares a single Show method for displayable UI elements.
 */
namespace RTS11.UI
{
    public interface IShow
    {
        void Show();
    }
}
