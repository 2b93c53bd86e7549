/*
 * Kinds of log entries, polling modes, archive views and the interface languages. LanguageId in
 * the settings stores an EnabledLanguages value, so Russian stays 0.
 */
namespace Pult
{
    public enum TypeOfAction
    {
        ProgrammAction,
        UserAction,
        Exception,
        Other
    }

    public enum GetDataMode
    {
        GamaMeshure,
        SpectrumMode,
        Battery,
        BetaMeshure,
        AlphaMeshure,
        NeutronMeshure,
        NoMeshure,
        ArchiveMode
    }

    public enum ArchiveViewMode
    {
        GroupTable,
        Chart,
        Map
    }

    public enum EnabledLanguages
    {
        Russian = 0,
        English = 1
    }
}
