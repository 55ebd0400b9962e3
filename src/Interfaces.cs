/// <summary>
/// Data whose serialized values can be overridden at runtime.
/// </summary>
public interface IOverridable
{
}

public interface IThumbnail
{
}

/// <summary>
/// A data asset TData whose owned instances are TItem.
/// </summary>
public interface IItemData<TData, TItem>
{
}

public class RankData
{
	public interface IUnlockable
	{
	}
}
