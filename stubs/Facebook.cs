// Stand-in for the Facebook SDK's example scene bases: a console view and a menu that draw their GUI.
namespace Facebook.Unity.Example
{
    public class ConsoleBase : UnityEngine.MonoBehaviour
    {
        protected virtual void GetGui()
        {
        }
    }

    public abstract class MenuBase : ConsoleBase
    {
    }
}
