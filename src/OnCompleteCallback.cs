/// <summary>
/// Told when a sub-animation has finished playing.
/// </summary>
public delegate void OnCompleteCallback();
