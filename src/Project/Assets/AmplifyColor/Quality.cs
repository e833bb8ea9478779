/*
 * Two quality levels for AmplifyColor: Mobile is 0, Standard is 1.
 */
namespace AmplifyColor
{
    public enum Quality
    {
        Mobile = 0,
        Standard = 1,
    }
}
