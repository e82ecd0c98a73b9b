/*
 * A collectable that differs from its base only by reporting type Multiply.
 */
namespace IOGame
{
    public class MultiplyCollectable : IOCollectable
    {
        public override IOCollectableType CollectableType => IOCollectableType.Multiply;
    }

}
