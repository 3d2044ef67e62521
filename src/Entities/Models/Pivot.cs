/*
 * Empty BaseObject subclass; DrawingAction uses one as the spots' parent transform.
 */
namespace TarotExplorer.Entities.Models
{
    public class Pivot : BaseObject
    {
        public Pivot()
            : base()
        {
        }
    }
}
