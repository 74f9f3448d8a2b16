using Xamarin.Forms;

namespace Brarenix.Mobile.Core.UserControls
{
    /// <summary>
    /// A button that shrinks a little and springs back when pressed.
    /// </summary>
    public class AnimatedButton : Button
    {
        public AnimatedButton()
        {
            Clicked += async (sender, e) =>
            {
                await this.ScaleTo(0.9, 50);
                await this.ScaleTo(1, 50);
            };
        }
    }
}
