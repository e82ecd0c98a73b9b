// Stand-in for the IronSource ad SDK: the error type its callbacks hand over.
public class IronSourceError
{
}
