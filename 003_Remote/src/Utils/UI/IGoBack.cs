/*
 * A single-method contract for something that can go back.
 */
namespace Utils.UI
{
    public interface IGoBack
    {
        void GoBack();
    }
}
