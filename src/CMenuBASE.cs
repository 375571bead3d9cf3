/*
 * A menu type whose Show, Draw and Update each only call the CMenu version, adding nothing of
 * their own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelvoVik
{
    public class CMenuBASE : CMenu
    {
        public override void Show()
        {
            base.Show();
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
