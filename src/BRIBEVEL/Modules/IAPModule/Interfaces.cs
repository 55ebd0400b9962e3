/*
 * Small capability interfaces for IAP items: a read-only unique id, plus name, title and number
 * interfaces, each with a settable variant whose new property hides the read-only one.
 */
namespace BRIBEVEL.Modules.IAPModule
{
    public interface IUniquelyIdentified
    {
        string UniqueId { get; }
    }

    public interface INamed
    {
        string Name { get; }
    }

    public interface INameable : INamed
    {
        new string Name { get; set; }
    }

    public interface ITitled
    {
        string Title { get; }
    }

    public interface ITitleable : ITitled
    {
        new string Title { get; set; }
    }

    public interface INumbered
    {
        int Number { get; }
    }

    public interface INumberable : INumbered
    {
        new int Number { get; set; }
    }
}
