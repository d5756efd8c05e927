/// <summary>
/// The parameterless callback that layouts, transitions and effects take.
/// </summary>
public delegate void Callback();
