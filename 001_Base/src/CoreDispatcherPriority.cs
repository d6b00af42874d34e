/// <summary>
/// The priorities ICoreDispatcher.RunAsync takes.
/// </summary>
public static class CoreDispatcherPriority
{
    public const int Normal = 0;
}
