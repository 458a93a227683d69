// Stand-in for the vendor plugin's GalmeVia.SSI: nothing calls a member of it.
namespace GalmeVia
{
    public class SSI : ISSI
    {
    }
}
