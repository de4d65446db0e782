namespace docBuilderII
{
    // Anchors the ResourceManager for the German message strings in Ressourcen.resx
    // (embedded as docBuilderII.Ressourcen.resources).
    public class Ressourcen
    {
    }
}
