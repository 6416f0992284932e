namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// A score entry of the credit report; the app reads none of its fields (the score shown comes
    /// from ReporteCreditoDTO.Score).
    /// </summary>
    public class ReporteCCScoreDTO
    {
    }
}
