using System;

namespace PortableDevices
{
    // Attribute to declare that there is a "cross-reference"
    // to the MSDN documentation for a given type / method.
    [AttributeUsage ( AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Property, AllowMultiple = true )]
    internal class CrossReferenceAttribute : Attribute
    {
        // A cross reference is made up of two parts:
        //   1) A category name
        //   2) A cross reference identifier
        public CrossReferenceAttribute ( string name ) : this( "", name )
        {
            Name = name;
        }

        /// <summary>
        /// AllowMultiple lets one member carry several cross-references, each a category and name
        /// pair.
        /// </summary>
        public CrossReferenceAttribute ( string category, string name )
        {
            Category = category;
            Name = name;
        }

        /// <summary>
        /// Gets the category portion of the cross-reference.
        /// </summary>
        public string Category { get; private set; }

        /// <summary>
        /// Gets the name portion of the cross-reference.
        /// </summary>
        public string Name { get; private set; }
    }
}
