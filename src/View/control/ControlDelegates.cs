/*
 * Callback delegates for control buttons: seven take a bool named style, and the three ending in
 * _add take nothing.
 */
namespace Shellx.View.control
{
    public delegate void Execute_btnDelete(bool style);
    public delegate void Execute_btnDown(bool style);
    public delegate void Execute_btnEdit(bool style);
    public delegate void Execute_btnGroup(bool style);
    public delegate void Execute_btnGroup_add();
    public delegate void Execute_btnMark(bool style);
    public delegate void Execute_btnMark_add();
    public delegate void Execute_btnStyle_add();
    public delegate void Execute_btnUp(bool style);
    /// <summary>
    /// Distinct from the parameterless Shellx.Execute_btnconnect; the namespace in scope picks
    /// which one applies.
    /// </summary>
    public delegate void Execute_btnconnect(bool style);
}
