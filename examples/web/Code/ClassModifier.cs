namespace SmartCodeGen.Examples.Web
{
    /// <summary>
    /// The access modifier of the generated class; edited by the "ScEnum" editor.
    /// </summary>
    public enum ClassModifier
    {
        Public,
        Internal
    }
}
