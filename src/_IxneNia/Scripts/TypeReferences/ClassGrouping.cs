/*
 * Four class grouping modes, None through ByAddComponentMenu, valued 0 to 3.
 */
namespace _IxneNia.Scripts.TypeReferences
{
    public enum ClassGrouping
    {
        None,
        ByNamespace,
        ByNamespaceFlat,
        ByAddComponentMenu
    }
}
