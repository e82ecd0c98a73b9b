// Temporary: the AI part (issue "AI state machines") replaces these two types when it lands.
namespace IxneNia.Scripts.AI { public class AIController : UnityEngine.MonoBehaviour { public System.Collections.Generic.List<AICondition> Conditions = new(); public class AICondition { public AICondition(System.Func<bool> f, string n, _IxneNia.Scripts.CameraSystem.CameraStateHelper s) {} } } }
namespace _IxneNia.Scripts.Attributes { public class AIMethodAttribute : System.Attribute {} }
