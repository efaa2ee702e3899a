/*
 * Defines the resource kinds None, Wood and Gold and holds one in resourceType.
 */
namespace IxdaBex.Sprites
{
    public class Resource
    {
        public enum ResourceType
        {
            None,
            Wood,
            Gold
        }

        public ResourceType resourceType;

        public Resource()
        {

        }
    }
}
