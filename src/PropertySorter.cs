using System;
using System.ComponentModel;
using System.Collections;


namespace WebsiteSecurityMonitor
{
    public class PropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Orders the grid's properties by PropertyOrderAttribute and then by name; a property
        /// without the attribute counts as order 0.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(
          ITypeDescriptorContext context, Object value, Attribute[] attributes)
        {
            // Get the collection of properties
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);

            // Initialize an array list for order pair items
            ArrayList arrayList = new ArrayList();

            // for each propertyin the property list, extract 
            // either the PropertyOrderAttribute, or for non
            // decorated elements, refer to the generic PropertyOrderAttribute
            foreach (PropertyDescriptor p in pdc)
            {
                // An undecorated property sorts together with properties of order 0, by name,
                // ahead of any property with a positive order.
                Attribute attr = p.Attributes[typeof(PropertyOrderAttribute)];
                if (attr != null)
                {
                    PropertyOrderAttribute poattr = (PropertyOrderAttribute)attr;
                    arrayList.Add(new PropertyOrderPair(p.Name, poattr.Order));
                }
                else
                {
                    arrayList.Add(new PropertyOrderPair(p.Name, 0));
                }
            }

            // Perform the sort using our internal helper class (shown below)
            arrayList.Sort();

            // Create a list of strings based on the order pair class
            // Return a collection of sorted properties to the property grid
            ArrayList propertyNames = new ArrayList();

            // for each item in the order pair list
            // extract its name and populate a new string list
            // return a newly sorted property grid i.e. 
            // PropertyDescriptorCollection
            foreach (PropertyOrderPair pair in arrayList)
            {
                propertyNames.Add(pair.Name);
            }
            // Sorting by a name array keeps the computed order when the grid shows the properties.
            return pdc.Sort((string[])propertyNames.ToArray(typeof(string)));
        }
    }

    //--------------------------------------------------------------


    // This class is used to decorate class properties
    // this helps in their ordering on the property grid.
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private int _order;

        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }
        public int Order
        {
            get
            {
                return _order;
            }
        }
    }


    //--------------------------------------------------------------


    public class PropertyOrderPair : IComparable
    {
        private int _order;
        private string _name;

        public string Name
        {
            get
            {
                return _name;
            }

        }

        public PropertyOrderPair(string name, int order)
        {
            _order = order;
            _name = name;
        }

        /// <summary>
        /// Lower Order comes first; equal orders fall back to a culture-sensitive name comparison.
        /// Expects obj to be a PropertyOrderPair.
        /// </summary>
        public int CompareTo(object obj)
        {
            // Compare numeric PropertyOrders, or
            // alphabetically if the orders are equal
            int otherOrder = ((PropertyOrderPair)obj)._order;
            if (otherOrder == _order)
            {
                string otherName = ((PropertyOrderPair)obj)._name;
                return string.Compare(_name, otherName);
            }
            else if (otherOrder > _order)
            {
                return (-1);
            }
            else
            {
                return (1);
            }
        }

    }
}
