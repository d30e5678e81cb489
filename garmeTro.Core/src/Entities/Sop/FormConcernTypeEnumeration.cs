/*
 * Marks a form concern as Optional (0) or Mandatory (1).
 */
namespace garmeTro.Core.Entities.Sop
{
    public enum FormConcernTypeEnumeration
    {
        Optional,
        Mandatory
    }
}
