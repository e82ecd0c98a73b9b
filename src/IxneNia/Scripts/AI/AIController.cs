using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IxneNia.Scripts.AI.AIStates;
using IxneNia.Scripts.AI.Data;
using IxneNia.Scripts.AI.Transitions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace IxneNia.Scripts.AI {
    /// <summary>
    /// Runs before default-order scripts so the clone and method bindings exist before other
    /// components call SetCondition or SetConditionParameter in their own Awake.
    /// </summary>
    [DefaultExecutionOrder(-1000)]
    public class AIController : MonoBehaviour {
        // Private Fields
        [SerializeField]
        private AIStateMachine stateMachine;

        private bool _aiInitialized;

        /// <summary>
        /// Per-character copy of the serialized machine; while AIEnabled is true, StateMachine
        /// resolves to this copy so edits never reach the shared asset.
        /// </summary>
        private AIStateMachine cloneStateMachine;

        private static BindingFlags _bindingFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod;

        /// <summary>
        /// Per-instance lookup keyed by component instance ID, then method name. It ends up holding
        /// the same dictionary objects as the static componentMethods cache.
        /// </summary>
        private Dictionary<int, Dictionary<string, MethodInfo>> _componentMethods;

        /// <summary>
        /// Static caches keyed by instance ID outlive this controller; an ID reused by a later
        /// object would return the earlier entry.
        /// </summary>
        private static Dictionary<int, Type> componentTypes = new Dictionary<int, Type>();
        
        private static Dictionary<int, Dictionary<string, MethodInfo>> componentMethods =
            new Dictionary<int, Dictionary<string, MethodInfo>>();
        
        // Public Properties

        public bool AIEnabled { get; set; }

        // Private Properties

        private AIStateMachine StateMachine => AIEnabled ? cloneStateMachine : stateMachine;

        // Private Methods

        private void Awake() {
            // InitAI only runs here if AIEnabled was set before Awake; otherwise a caller must
            // invoke InitAI itself.
            if (AIEnabled) InitAI();
        }

        /// <summary>
        /// States and conditions are instantiated so each character has its own runtime fields and
        /// event handlers. Components are copied by reference, so renaming them renames the shared
        /// originals.
        /// </summary>
        private void CloneStateMachine() {
            cloneStateMachine = new AIStateMachine();
            // Transitions are cloned before any array is built, so a null stateMachine.transitions
            // throws here rather than later.
            cloneStateMachine.transitions = stateMachine.transitions.Clone();
            State[] states = new State[stateMachine.states.Length];
            Condition[] conditions = new Condition[stateMachine.conditions.Length];
            Component[] components = new Component[stateMachine.components.Length];

            for (int j = 0; j < stateMachine.states.Length; j++) {
                states[j] = Object.Instantiate(stateMachine.states[j]);
                // Instantiate appends a suffix to the name; restoring it keeps name-based lookups
                // matching the asset.
                states[j].name = stateMachine.states[j].name;
            }

            for (int j = 0; j < stateMachine.conditions.Length; j++) {
                conditions[j] = Object.Instantiate(stateMachine.conditions[j]);
                conditions[j].name = stateMachine.conditions[j].name;
            }

            for (int j = 0; j < stateMachine.components.Length; j++) {
                components[j] = stateMachine.components[j];
                components[j].name = stateMachine.components[j].name;
            }

            cloneStateMachine.states = states;
            cloneStateMachine.conditions = conditions;
            cloneStateMachine.components = components;
        }

        private void Update() {
            if (AIEnabled) StateMachine.Tick();
        }

        private bool IsComponentNull() {
            foreach (Component component in StateMachine.components) {
                if (component == null) return true;
            }

            return false;
        }

        /// <summary>
        /// A missing transitions set is treated as an uninitialised machine, and condition writes
        /// are silently dropped.
        /// </summary>
        private bool IsStateMachineNull() { return StateMachine.transitions == null; }

        public void SetConditionParameter(string key, Func<bool> parameter) {
            if (IsStateMachineNull()) return;
            StateMachine.SetConditionParameter(key, parameter);
        }

        public void SetCondition(string key, Func<bool> value) {
            if (IsStateMachineNull()) return;
            StateMachine.SetCondition(key, value);
        }

        /// <summary>
        /// Any enter, exit or tick name that is empty or not found on the component falls back to
        /// the first method found, or null when the component has none. Because of that fallback, a
        /// state whose saved method was renamed calls some other method rather than failing.
        /// </summary>
        private void SetStateMethods() {
            foreach (var state in StateMachine.states) {
                Component component = state.component;

                List<string> methodNames = GetMethodNames(component);

                if (string.IsNullOrEmpty(state.enterMethodName) ||
                    !methodNames.Contains(state.enterMethodName)) {
                    state.enterMethodName = methodNames.FirstOrDefault();
                }

                if (string.IsNullOrEmpty(state.exitMethodName) ||
                    !methodNames.Contains(state.exitMethodName)) {
                    state.exitMethodName = methodNames.FirstOrDefault();
                }

                if (string.IsNullOrEmpty(state.tickMethodName) ||
                    !methodNames.Contains(state.tickMethodName)) {
                    state.tickMethodName = methodNames.FirstOrDefault();
                }

                // Names are appended without clearing, so running InitAI twice on the same states
                // duplicates the list.
                state.methodNames.AddRange(methodNames);

                SubscribeMethodToStateEnterEvent(state, component, state.enterMethodName);
                SubscribeMethodToStateExitEvent(state, component, state.exitMethodName);
                SubscribeMethodToStateTickEvent(state, component, state.tickMethodName);
            }
        }

        private void SubscribeMethodToStateEnterEvent(BaseState state, Component component, string methodName) {
            MethodInfo method = GetMethodFromComponent(component, methodName);

            // The hasEnterMethod flag only stops subscription; the name chosen above stays set
            // either way.
            if (method == null || !state.hasEnterMethod) return;

            // The method is looked up again on every event rather than captured, so each
            // invocation costs a dictionary lookup.
            state.EnterEvent += (sender, args) => {
                GetMethodFromComponent(component, methodName)?.Invoke(component,
                    BindingFlags.InvokeMethod,
                    Type.DefaultBinder,
                    null,
                    null);
            };
        }

        private void SubscribeMethodToStateExitEvent(BaseState state, Component component, string methodName) {
            MethodInfo method = GetMethodFromComponent(component, methodName);

            if (method == null || !state.hasExitMethod) return;

            state.ExitEvent += (sender, args) => {
                GetMethodFromComponent(component, methodName)?.Invoke(component,
                    BindingFlags.InvokeMethod,
                    Type.DefaultBinder,
                    null,
                    null);
            };
        }

        private void SubscribeMethodToStateTickEvent(BaseState state, Component component, string methodName) {
            MethodInfo method = GetMethodFromComponent(component, methodName);

            if (method == null || !state.hasTickMethod) return;

            state.TickEvent += (sender, args) => {
                GetMethodFromComponent(component, methodName)?.Invoke(component,
                    BindingFlags.InvokeMethod,
                    Type.DefaultBinder,
                    null,
                    null);
            };
        }

        /// <summary>
        /// Walks up to the class that derives directly from MonoBehaviour. For a component that is
        /// not a MonoBehaviour, the walk reaches null and caches null.
        /// </summary>
        private static Type GetComponentType(Component component) {
            int instanceID = component.GetInstanceID();

            //If the type is already stored, we just return it without doing anything
            if (componentTypes.TryGetValue(instanceID, out Type cachedType)) return cachedType;

            Type type = component.GetType();

            //We iterate trough the inheritance to obtain the desired type to be displayed in the popup
            while (type.BaseType != typeof(MonoBehaviour)) {
                type = type.BaseType;

                if (type == null) break;
            }

            //Store the type to allow caching and do not do the lookup again
            componentTypes.Add(instanceID, type);

            return type;
        }

        private static Dictionary<string, MethodInfo> GetComponentMethods(Component component) {
            int instanceID = component.GetInstanceID();

            //If the type is already stored, we just return it without doing anything
            if (componentMethods.TryGetValue(instanceID, out Dictionary<string, MethodInfo> cachedMethods))
                return cachedMethods;

            // Only public, non-special (no property accessors or operators), parameterless void
            // instance methods qualify, which matches what the events can invoke with no
            // arguments.
            IEnumerable<MethodInfo> methods =
                component.GetType().GetMethods(_bindingFlags).Where(m =>
                    !m.IsSpecialName && m.ReturnType == typeof(void) && m.GetParameters().Length == 0);

            //Store the type to allow caching and do not do the lookup again
            Dictionary<string, MethodInfo> methodDictionary = methods.ToDictionary(x => x.Name);

            componentMethods.Add(instanceID, methodDictionary);

            return methodDictionary;
        }

        private List<string> GetMethodNames(Component component) {
            return GetComponentMethods(component).Keys.ToList();
        }

        /// <summary>
        /// First checks the per-controller cache, then does a reflection lookup and stores the
        /// result in the shared static dictionary for this component.
        /// </summary>
        private MethodInfo GetMethodFromComponent(Component component, string methodName) {
            // GetInstanceID is called before the null check below, so a reference that is truly
            // null throws here. A destroyed Unity object still compares equal to null and does not
            // throw.
            int instanceID = component.GetInstanceID();

            if (_componentMethods.TryGetValue(instanceID, out Dictionary<string, MethodInfo> stateMethods)) {
                if (stateMethods.TryGetValue(methodName, out MethodInfo method)) return method;
            }

            //To lose as least performance we tried to reduce the entropy here

            //1º case: No Component, return null;
            if (component == null) return null;

            //2º case: No structure exists, lets create one for this component
            if (!_componentMethods.TryGetValue(instanceID, out _)) {
                _componentMethods.Add(instanceID, new Dictionary<string, MethodInfo>());
            }

            MethodInfo methodInfo = component.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null,
                Type.EmptyTypes,
                null);

            //3º case: No method found, return null
            if (methodInfo == null) return null;

            //4º case: Create the method entry for this component
            Dictionary<string, MethodInfo> methods = GetComponentMethods(component);

            // TryAdd keeps an existing entry, so the first MethodInfo stored under a name wins.
            methods.TryAdd(methodName, methodInfo);

            // Aliases the static dictionary, so later additions become visible to every controller
            // using this component.
            _componentMethods[instanceID] = methods;

            return methodInfo;
        }

        /// <summary>
        /// Order matters: the clone must exist before StateMachine resolves to it, and method
        /// binding must finish before ResetState fires the first enter event.
        /// </summary>
        public void InitAI() {
            CloneStateMachine();

            _componentMethods = new();

            SetStateMethods();

            // Only after this point does StateMachine return the clone; the bindings above operate
            // on stateMachine.states, the serialized asset.
            AIEnabled = true;

            StateMachine.ResetState();
        }
    }
}
