/// <summary>
/// Language changed delegate.
/// </summary>
public delegate void LanguageChangedDelegate();
