using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _IxneNia.Scripts.AI.AIStates;
using _IxneNia.Scripts.AI.Data;
using _IxneNia.Scripts.AI.Transitions;
using _IxneNia.Scripts.Attributes;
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
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod;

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
        
        /// <summary>
        /// The component whose methods the states made in code run (see Init), the state the first
        /// From names, and how many Conditions have joined the machine.
        /// </summary>
        private MonoBehaviour _owner;

        private State _firstState;

        private int _joinedConditions;

        private readonly HashSet<(BaseState, BaseState, Func<bool>)> _declaredTransitions =
            new HashSet<(BaseState, BaseState, Func<bool>)>();

        // Public Properties

        public bool AIEnabled { get; set; }

        /// <summary>
        /// Named conditions added by other components; each joins the machine on the next frame.
        /// </summary>
        public List<AICondition> Conditions { get; } = new List<AICondition>();

        public State CurrentState => StateMachine.CurrentState as State;

        // Private Properties

        /// <summary>
        /// A controller without an asset runs a machine of its own, made on first use, that its
        /// states and transitions are added to in code.
        /// </summary>
        private AIStateMachine StateMachine =>
            AIEnabled || stateMachine == null ? cloneStateMachine ??= NewStateMachine() : stateMachine;

        // Private Methods

        private void Awake() {
            // InitAI only runs here if AIEnabled was set before Awake; otherwise a caller or Start
            // invokes it.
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
            // The transitions use these copies, which are the ones bound to the methods.
            cloneStateMachine.transitions.HybridStates = states;
            cloneStateMachine.conditions = conditions;
            cloneStateMachine.components = components;
        }

        private static AIStateMachine NewStateMachine() {
            AIStateMachine machine = ScriptableObject.CreateInstance<AIStateMachine>();
            machine.transitions = ScriptableObject.CreateInstance<BaseVisualTransitions>();
            return machine;
        }

        private void Update() {
            if (AIEnabled) JoinConditions();
            if (AIEnabled) StateMachine.Tick();
        }

        /// <summary>
        /// Unity starts a controller in the scene here. A controller made with new has no object of
        /// its own, so the component given to Init runs its frames. A machine without a default
        /// state starts in the state the first From names.
        /// </summary>
        public void Start() {
            InitAI();
            if (StateMachine.CurrentState == null) StateMachine.SetState(_firstState);
            if (gameObject == null) _owner.StartCoroutine(UpdateEveryFrame());
        }

        private IEnumerator UpdateEveryFrame() {
            while (true) {
                Update();
                yield return null;
            }
        }

        /// <summary>
        /// The states added in code run owner's "On{state}Enter", "On{state}Tick" and
        /// "On{state}Exit" methods.
        /// </summary>
        public void Init(MonoBehaviour owner) {
            _owner = owner;
            foreach (State state in StateMachine.states) NameStateMethods(state, owner, "On{0}{1}");
        }

        /// <summary>
        /// The machine's state of type T, added (named after the type without "State") on first use.
        /// </summary>
        public T PeekState<T>() where T : State {
            T state = StateMachine.states.OfType<T>().FirstOrDefault();
            if (state != null) return state;

            state = AddState<T>(typeof(T).Name.Replace(nameof(State), ""));
            if (_owner != null) NameStateMethods(state, _owner, "On{0}{1}");
            if (AIEnabled) SetStateMethods(new[] { state });
            return state;
        }

        public AITransition Any(BaseState to, out AITransition transition) {
            transition = new AITransition(StateMachine, _declaredTransitions, null).To(to);
            return transition;
        }

        public AITransition From<T>() where T : State {
            T from = PeekState<T>();
            if (_firstState == null) _firstState = from;
            return new AITransition(StateMachine, _declaredTransitions, from);
        }

        private T AddState<T>(string stateName) where T : State {
            T state = ScriptableObject.CreateInstance<T>();
            state.name = stateName;
            StateMachine.states = StateMachine.states.Append(state).ToArray();
            return state;
        }

        /// <summary>
        /// format gives a hook's name from the state's name and "Enter", "Exit" or "Tick"; a hook the
        /// component lacks is left unbound.
        /// </summary>
        private static void NameStateMethods(State state, Component component, string format) {
            List<string> methodNames = GetComponentMethods(component).Keys.ToList();
            state.component = component;
            state.currentEnterName = string.Format(format, state.name, "Enter");
            state.currentExitName = string.Format(format, state.name, "Exit");
            state.currentTickName = string.Format(format, state.name, "Tick");
            state.hasEnterMethod = methodNames.Contains(state.currentEnterName);
            state.hasExitMethod = methodNames.Contains(state.currentExitName);
            state.hasTickMethod = methodNames.Contains(state.currentTickName);
        }

        /// <summary>
        /// Each new condition is set under its name and leads from any state to the state named
        /// after its target, whose hooks are the condition owner's "{target}StateEnter",
        /// "{target}StateExit" and "{target}StateTick" methods.
        /// </summary>
        private void JoinConditions() {
            for (; _joinedConditions < Conditions.Count; _joinedConditions++) {
                AICondition condition = Conditions[_joinedConditions];
                SetCondition(condition.Name, condition.Predicate);
                State state = AddState<State>(condition.TargetState.ToString());
                NameStateMethods(state, (Component)condition.Predicate.Target, "{0}State{1}");
                SetStateMethods(new[] { state });
                StateMachine.AddAnyTransition(state, () => StateMachine.GetCondition(condition.Name)());
            }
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
        private void SetStateMethods(IEnumerable<State> states) {
            foreach (var state in states) {
                state.Machine = StateMachine;
                Component component = state.component;

                List<string> methodNames = GetMethodNames(component);

                if (string.IsNullOrEmpty(state.currentEnterName) ||
                    !methodNames.Contains(state.currentEnterName)) {
                    state.currentEnterName = methodNames.FirstOrDefault();
                }

                if (string.IsNullOrEmpty(state.currentExitName) ||
                    !methodNames.Contains(state.currentExitName)) {
                    state.currentExitName = methodNames.FirstOrDefault();
                }

                if (string.IsNullOrEmpty(state.currentTickName) ||
                    !methodNames.Contains(state.currentTickName)) {
                    state.currentTickName = methodNames.FirstOrDefault();
                }

                // Names are appended without clearing, so running InitAI twice on the same states
                // duplicates the list.
                state.methodNames.AddRange(methodNames);

                SubscribeMethodToStateEnterEvent(state, component, state.currentEnterName);
                SubscribeMethodToStateExitEvent(state, component, state.currentExitName);
                SubscribeMethodToStateTickEvent(state, component, state.currentTickName);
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

            // Only public or [AIMethod], non-special (no property accessors or operators),
            // parameterless void instance methods qualify, which matches what the events can invoke
            // with no arguments.
            IEnumerable<MethodInfo> methods =
                component.GetType().GetMethods(_bindingFlags).Where(m =>
                    (m.IsPublic || m.IsDefined(typeof(AIMethodAttribute))) &&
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
                _bindingFlags, null,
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
            if (_aiInitialized) return;
            _aiInitialized = true;

            if (stateMachine != null) CloneStateMachine();

            _componentMethods = new();

            // From this point StateMachine returns the clone, so the bindings below operate on the
            // character's own states, not on the serialized asset.
            AIEnabled = true;

            SetStateMethods(StateMachine.states);

            StateMachine.ResetState();
        }

        /// <summary>
        /// A transition added in code: From(..).To(..).When(..), or Any(..).When(..) from any state.
        /// </summary>
        public class AITransition {
            private readonly VisualStateMachine _machine;
            private readonly HashSet<(BaseState, BaseState, Func<bool>)> _declared;
            private readonly BaseState _from;
            private BaseState _to;

            public AITransition(VisualStateMachine machine, HashSet<(BaseState, BaseState, Func<bool>)> declared,
                BaseState from) {
                _machine = machine;
                _declared = declared;
                _from = from;
            }

            public AITransition To(BaseState to) {
                _to = to;
                return this;
            }

            /// <summary>
            /// Declaring the same transition again (IOEnemy does it every frame) adds nothing.
            /// </summary>
            public void When(Func<bool> condition) {
                if (!_declared.Add((_from, _to, condition))) return;
                if (_from == null) _machine.AddAnyTransition(_to, condition);
                else _machine.AddTransition(_from, _to, condition);
            }
        }

        /// <summary>
        /// A named condition leading to the state named after targetState (see Conditions).
        /// </summary>
        public class AICondition {
            public AICondition(Func<bool> predicate, string name, Enum targetState) {
                Predicate = predicate;
                Name = name;
                TargetState = targetState;
            }

            public Func<bool> Predicate { get; }
            public string Name { get; }
            public Enum TargetState { get; }
        }
    }
}
