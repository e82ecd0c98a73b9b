using IxneNia.Scripts.AI;

namespace IOGame
{
    // The IO enemy's states; each runs the enemy's On{Name}Enter, On{Name}Tick and On{Name}Exit.
    public class StateIdle : State { }
    public class StateCollect : State { }
    public class StateChase : State { }
    public class StateFlee : State { }
    public class StateImmortal : State { }
    public class StateDie : State { }
}
