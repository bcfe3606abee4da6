/// <summary>
/// The screens under the UI root, one id each
/// </summary>
public enum UIScreenType
{
    MainMenu,
    Settings,
    Store
}
