// Stand-in for the WPG property grid, which no registry here serves: a read-only list of an
// object's properties by display name and value, with only the members that the program uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;

namespace WPG
{
    public class PropertyGrid : ListView
    {
        private object instance;

        public PropertyGrid()
        {
            GridView view = new GridView();
            view.Columns.Add(new GridViewColumn { Header = "Property", DisplayMemberBinding = new Binding("Key") });
            view.Columns.Add(new GridViewColumn { Header = "Value", DisplayMemberBinding = new Binding("Value") });
            View = view;
        }

        /// <summary>
        /// Lists the properties in the order that the instance's TypeConverter gives; null clears
        /// the grid.
        /// </summary>
        public object Instance
        {
            get { return instance; }
            set
            {
                instance = value;
                Items.Clear();
                if (value == null) return;

                TypeConverter converter = TypeDescriptor.GetConverter(value);
                PropertyDescriptorCollection properties = converter.GetPropertiesSupported()
                    ? converter.GetProperties(value) : TypeDescriptor.GetProperties(value);
                foreach (PropertyDescriptor p in properties)
                {
                    Items.Add(new KeyValuePair<string, string>(p.DisplayName, Convert.ToString(p.GetValue(value))));
                }
            }
        }
    }
}
