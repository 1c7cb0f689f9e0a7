/*
 * Mandant adds no members of its own and reuses every property of Material.
 */
namespace mFAP.Models
{
    public class Mandant : Material
    {

    }
}
