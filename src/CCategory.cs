/*
 * Holds one word category: a display name and its list of words. Only the named constructor sets
 * the name and creates an empty list; the parameterless one leaves both fields null.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelvoVik
{
    public class CCategory
	{
        //
        // Fields
        //

        public string Name;
        public List<string> Words;

        //
        // Constructors
        //

        public CCategory()
        {

        }

        public CCategory(string categoryName)
        {
            Name = categoryName;
            Words = new List<string>();
        }
    }
}
