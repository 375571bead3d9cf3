/*
 * Represents one menu entry: its text, its enabled state, a flag for up/down handling, and an
 * optional handler that Execute runs.
 */
namespace VelvoVik
{
    public class SMenuItem
    {
        public string Text;
        public bool Disabled;
        public bool BlockUpAndDownWhenLeftOrRightPressed;

        public delegate void ExecuteEventHandler();
        public event ExecuteEventHandler ExecuteEvent;

        public void Execute()
        {
            if (!this.Disabled)
            {
                if(ExecuteEvent != null)
                {
                    // The select sound instance is stored before the handler runs, so MenuManager
                    // can wait for it when the handler requests an exit.
                    MenuManager.LastPlayingSound = Sounds.MenuSelect.CreateInstance();
                    MenuManager.LastPlayingSound.Play();
                    ExecuteEvent();
                }
            }
        }

        public static SMenuItem CreateNew(string text, ExecuteEventHandler executeMethod, bool disabled)
        {
            // Shorthand that leaves BlockUpAndDownWhenLeftOrRightPressed false.
            return SMenuItem.CreateNew(text, executeMethod, disabled, false);
        }

        public static SMenuItem CreateNew(string text, ExecuteEventHandler executeMethod, bool disabled, bool blockUpAndDownWhenLeftOrRightPressed)
        {
            SMenuItem myNewInstance = new SMenuItem();

            myNewInstance.Text = text;
            myNewInstance.Disabled = disabled;
            myNewInstance.BlockUpAndDownWhenLeftOrRightPressed = blockUpAndDownWhenLeftOrRightPressed;
            // A null handler leaves the event empty, so Execute on that item does nothing.
            if (executeMethod != null)
            {
                myNewInstance.ExecuteEvent += executeMethod;
            }

            return myNewInstance;
        }

    }
}
