/// <summary>
/// A loading that tells how far it is: from 0 to 1 when done.
/// </summary>
public interface IProgressHandler
{
    float Progress { get; }
}
