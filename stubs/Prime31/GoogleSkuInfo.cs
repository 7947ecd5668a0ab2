// Stand-in for Prime31's GoogleSkuInfo (a billing plug-in product listing), written for this project: not Prime31's code.
// src/ only counts and logs them; the stand-in store lists none.
namespace Prime31
{
    public class GoogleSkuInfo
    {
    }
}
