/*
 * An immutable pairing of a display name with a WidgetTypes value, both set once and exposed
 * read-only.
 */
namespace SimulaDisplay
{
    public class WidgetItem 
    {
        private string _Name;
        private WidgetTypes _id;

        public WidgetItem(string Name, WidgetTypes id)
        {
            _Name = Name;
            _id   = id;
        }

        public string Name { get { return _Name; } }
        public WidgetTypes id  { get { return _id; } }
    }
}
