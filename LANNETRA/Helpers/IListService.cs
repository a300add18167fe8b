namespace LANNETRA.Helpers
{
    /// <summary>
    /// Type of DisponibilidadPage's listService field; nothing calls it.
    /// </summary>
    public interface IListService
    {
    }
}
