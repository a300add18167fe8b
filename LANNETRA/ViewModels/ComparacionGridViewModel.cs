namespace LANNETRA.ViewModels
{
    /// <summary>
    /// Row of the comparison table, with the figures as preformatted strings.
    /// </summary>
    public class ComparacionGridViewModel
    {
        public string Campo { get; set; }
        public string ProdTot { get; set; }
        public string ProdAlbCol { get; set; }
        public string NumCam { get; set; }
        public string PrMed { get; set; }
    }
}
