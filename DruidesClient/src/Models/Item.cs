/*
 * Bundles a display name, a string value and a TypeFichier from the constructor; ToString returns
 * only Name, so text display shows the name while GetValue and GetTypeFichier expose the rest.
 */
using System;

namespace DruidesClient.Models
{
    public class Item
    {
        public string Name;
        public string Value;
        public TypeFichier Type;

        public Item(string name, string value, TypeFichier type)
        {
            Name = name;
            Value = value;
            Type = type;
        }

        public override string ToString()
        {
            return Name;
        }
        public string GetValue()
        {
            return Value;
        }

        public TypeFichier GetTypeFichier()
        {
            return Type;
        }   
    }
}
