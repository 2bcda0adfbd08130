namespace EditorRaycaster
{
    /// <summary>
    /// The kind of gizmo DrawWp draws.
    /// </summary>
    public enum GizmoType
    {
    }
}
