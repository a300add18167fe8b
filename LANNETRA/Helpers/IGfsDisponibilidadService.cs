namespace LANNETRA.Helpers
{
    /// <summary>
    /// Type of DisponibilidadPage's gfsDisponibilidadService field; nothing calls it.
    /// </summary>
    public interface IGfsDisponibilidadService
    {
    }
}
