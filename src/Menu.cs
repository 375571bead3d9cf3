/*
 * Base class for full-screen menus. It keeps a list of items, lays out a centered translucent
 * panel on a 40-pixel grid, draws shadowed text and button prompts, and moves the selection up and
 * down with wraparound. Show makes the instance MenuManager's current menu. Derived menus override
 * Show to fill the items and set the panel size before the first Draw, override Update to read
 * their own buttons after calling base.Update, and override Draw to paint extra content over what
 * base.Draw paints. CMenuExitConfirmation follows this pattern as a yes/no panel whose A choice
 * asks MenuManager to exit once the select sound ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace VelvoVik
{
	public class CMenu
	{
		public List<SMenuItem> MenuItems = new List<SMenuItem>();
		public Color PanelColor = Color.Black * (220f / 255);
		public const int GridSize = 40;
		private const int SeparationBetweenButtonAndText = 10;
		public const int PanelPaddingVertical = 20; // Tiene que ser múltiplo de GridSize o ya patata
		public const int PanelPaddingHorizontal = 40; // Tiene que ser múltiplo de GridSize o ya patata
		public Color TextColor2 = new Color(221,255,150);
		public Color HelpTagsTextColor = new Color(255,200,0);
		public Color TextShadowColor = new Color(50, 50, 50);
		public const int TextShadowDistance = 5;
		/// <summary>
		/// Grid row of the first menu item; item i is drawn at row MenuItemsGridY + i.
		/// </summary>
		public int MenuItemsGridY;
		/// <summary>
		/// Index into MenuItems; Update clamps it, and with an empty list it ends up at -1.
		/// </summary>
		public int SelectedIndex;
		public double AnimationAngle = 0.0;

		public virtual bool ShowGameTitleAndDrawMenuBelow
		{
			get { return false; }
		}

		public virtual bool MenuItemsCentered
		{
			get { return true; }
		}

		public int PanelContentHeight;
		public int PanelContentWidth;

		/// <summary>
		/// Takes this as the active menu
		/// </summary>
		public virtual void Show()
		{
			MenuManager.CurrentMenu = this;
		}

		/// <summary>
		/// Turns a grid row into a screen Y below the panel's top padding: with PanelContentY at
		/// 300, row 2 gives 300 + 2*40 = 380.
		/// </summary>
		public int Grid2PixelY(int GridY)
		{
			return PanelContentY + GridY*GridSize;
		}

		#region PROPIEDADES DE DIBUJADO
		/// <summary>
		/// Height is stored in pixels, so the getter divides by GridSize and drops any remainder: a
		/// content height of 130 reads back as 3 rows.
		/// </summary>
		public int PanelContentGridHeight
		{
			get { return PanelContentHeight/GridSize; }
			set { PanelContentHeight = value * GridSize; }
		}

		public int PanelWidth
		{
			get { return PanelContentWidth + PanelPaddingHorizontal*2; }
		}

		public int PanelHeight
		{
			get { return PanelContentHeight + PanelPaddingVertical * 2; }
		}

		public int PanelX
		{
			get 
			{
			    return (Constants.ScreenWidth - PanelWidth) / 2;
			}
		}

		public int PanelY
		{
			get 
			{
				if (ShowGameTitleAndDrawMenuBelow)
				{
					// Centers the panel in the screen space left under the title, then lifts it 25
					// pixels.
					return MenuManager.TitleY + Textures.Title.Height + (Constants.ScreenHeight - (MenuManager.TitleY + Textures.Title.Height) - PanelHeight) / 2 - 25;
				}
				else
				{
					return (Constants.ScreenHeight - PanelHeight) / 2; 
				}
			}
		}

		public int PanelContentX
		{
			get { return PanelX + PanelPaddingHorizontal; }
		}

		public int PanelContentY
		{
			get { return PanelY + PanelPaddingVertical; }
		}

		public Rectangle PanelRectangle
		{
			get { return new Rectangle(PanelX, PanelY, PanelWidth, PanelHeight); }
		}
		#endregion

		public void UpdateAnimation()
		{
			// Adds pi/20 per call, so one full swing takes 40 updates; subtracting 2*pi keeps the
			// angle in a small range for Math.Sin in Draw.
			AnimationAngle += MathHelper.Pi / 20;
			if(AnimationAngle > MathHelper.TwoPi)
			{
				AnimationAngle -= MathHelper.TwoPi;
			}
		}


		public virtual void Update()
		{
			UpdateAnimation();

			// Evitamos poner ningún elemento activo por parte de alguna opción de algún menú
			if (SelectedIndex < 0)
				SelectedIndex = 0;
			// Runs after the lower clamp, so an empty list leaves SelectedIndex at -1; the Count >
			// 1 test below keeps it from being used as an index.
			if (SelectedIndex > MenuItems.Count - 1)
				SelectedIndex = MenuItems.Count - 1;

			// Navegación del propio menú seleccionando uno u otro botón
			if (MenuItems.Count > 1)
			{
				// Items that set BlockUpAndDownWhenLeftOrRightPressed ignore up and down while
				// left or right is held.
				if (!(MenuItems[SelectedIndex].BlockUpAndDownWhenLeftOrRightPressed && (Input.PressedState.MenuLeft || Input.PressedState.MenuRight)))
				{
					if (Input.IntermitentMenuUp)
					{
						SelectedIndex--;
						if (SelectedIndex < 0)
						{
							SelectedIndex = MenuItems.Count - 1;
						}
						// Steps over one disabled item only, so the wrap check runs again because
						// the skip can pass the first or last index.
						if (MenuItems[SelectedIndex].Disabled)
							SelectedIndex--;
						if (SelectedIndex < 0)
						{
							SelectedIndex = MenuItems.Count - 1;
						}

						Sounds.MenuMove.Play();
					}
					else if (Input.IntermitentMenuDown)
					{
						SelectedIndex++;
						if (SelectedIndex > MenuItems.Count - 1)
						{
							SelectedIndex = 0;
						}
						if (MenuItems[SelectedIndex].Disabled)
							SelectedIndex++;
						if (SelectedIndex > MenuItems.Count - 1)
						{
							SelectedIndex = 0;
						}

						Sounds.MenuMove.Play();
					}
				} 
			}
		}

		public Color TextColor
		{
			get { return Color.LightBlue; }
		}

		public Color TextColorDisabled
		{
			get { return Color.Gray; }
		}

		public void DrawStringWithShadow(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
		{
			// Every shadowed string is nudged 3 pixels down; the shadow goes first, 5 pixels down
			// and right, so the text lands on top.
			Location.Y += 3;
			MySpriteBatch.DrawString(Textures.MenuSpriteFont, Text, Location + new Vector2(TextShadowDistance, TextShadowDistance), TextShadowColor);
			MySpriteBatch.DrawString(Textures.MenuSpriteFont, Text, Location, TextColor);
		}

		public void DrawStringWithShadowMonospaced(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor, int NumberWidth)
		{
			Location.Y += 3;
			Gameplay.DrawStringMonospacedWithShadow(MySpriteBatch, Textures.MenuSpriteFont, Text, Location, TextShadowDistance, TextColor, TextShadowColor, NumberWidth);
		}
		public void DrawStringWithShadowBold(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
		{
			Location.Y += 3;
			MySpriteBatch.DrawString(Textures.MenuBoldSpriteFont, Text, Location + new Vector2(TextShadowDistance, TextShadowDistance), TextShadowColor);
			MySpriteBatch.DrawString(Textures.MenuBoldSpriteFont, Text, Location, TextColor);
		}

		public void DrawStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
		{
			// Moves the start left by half the measured width so the text is centered on
			// Location.X.
			Location.X -= Convert.ToInt32((Textures.MenuSpriteFont.MeasureString(Text).X / 2));
			DrawStringWithShadow(MySpriteBatch, Text, Location, TextColor);
		}
		public void DrawStringWithShadowMonospacedCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor, int NumberWidth)
		{
			// Monospaced text is centered from its character count, not a measured width: 6
			// characters at NumberWidth 30 shift it 90 pixels left.
			Location.X -= Text.Length * NumberWidth / 2;
			DrawStringWithShadowMonospaced(MySpriteBatch, Text, Location, TextColor, NumberWidth);
		}

		public void DrawStringWithShadowBoldCentered(SpriteBatch MySpriteBatch, string Text, int LocationY, Color TextColor)
		{
			int StringWidth = (int)Textures.MenuBoldSpriteFont.MeasureString(Text).X;

			int X = ((Constants.ScreenWidth - StringWidth) / 2);
			DrawStringWithShadowBold(MySpriteBatch, Text, new Vector2(X, LocationY), TextColor);
		}

		public void DrawSmallStringWithShadow(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
		{
			// The small fonts use a shadow offset scaled by 25/30, about 4.17 pixels instead of 5.
			MySpriteBatch.DrawString(Textures.MenuSmallSpriteFont, Text, Location + new Vector2(5f * 25f / 30f, 5f * 25f / 30f), TextShadowColor);
			MySpriteBatch.DrawString(Textures.MenuSmallSpriteFont, Text, Location, TextColor);
		}

		public void DrawSmallStringWithShadowBold(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
		{
			MySpriteBatch.DrawString(Textures.MenuSmallBoldSpriteFont, Text, Location + new Vector2(5f * 25f / 30f, 5f * 25f / 30f), TextShadowColor);
			MySpriteBatch.DrawString(Textures.MenuSmallBoldSpriteFont, Text, Location, TextColor);
		}

		public void DrawSmallStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
		{
			Location.X -= Convert.ToInt32((Textures.MenuSmallSpriteFont.MeasureString(Text).X / 2));
			DrawSmallStringWithShadow(MySpriteBatch, Text, Location, TextColor);
		}

		public void DrawSmallBulletWithShadow(SpriteBatch MySpriteBatch, Vector2 Location, Color BulletColor)
		{
			// Drops the bullet by a fixed amount so it sits level with the small text line; the
			// normal bullet below uses 16.
			Location.Y += 11;
			MySpriteBatch.Draw(Textures.BulletSmall, Location + new Vector2(5f * 25 / 30, 5f * 25 / 30), TextShadowColor);
			MySpriteBatch.Draw(Textures.BulletSmall, Location, BulletColor);
		}

		public void DrawBulletWithShadow(SpriteBatch MySpriteBatch, Vector2 Location, Color BulletColor)
		{
			Location.Y += 16;
			MySpriteBatch.Draw(Textures.BulletNormal, Location + new Vector2(5f, 5f), TextShadowColor);
			MySpriteBatch.Draw(Textures.BulletNormal, Location, BulletColor);
		}


		/// <summary>
		/// Para poder centrar los elementos del menú al centro de la LÍNEA LARGA
		/// de texto más larga de todas las líneas largas de texto de los MenuItems.
		/// </summary>
		public int GetLongestStringWidth(params string[] Texts)
		{
			float Longest = 0;
			float Width;
			foreach (string Text in Texts)
			{
				Width = Textures.MenuSpriteFont.MeasureString(Text).X;
				if (Width > Longest)
					Longest = Width;
			}

			return Convert.ToInt32(Longest);
		}

		public int GetLongestMenuItemStringWidth()
		{
			float Longest = 0;
			float Width;
			foreach (SMenuItem Line in MenuItems)
			{
				Width = Textures.MenuSpriteFont.MeasureString(Line.Text).X;
				if (Width > Longest)
					Longest = Width;
			}

			return Convert.ToInt32(Longest);
		}

		public void DrawButtonWithString(SpriteBatch MySpriteBatch, Texture2D ButtonTexture, string Text, bool Disabled, Vector2 Location)
		{
			// Only ButtonA has a gray disabled texture; other textures are drawn unchanged when
			// Disabled is true.
			if (ReferenceEquals(ButtonTexture, Textures.ButtonA))
			{
				if (Disabled)
					ButtonTexture = Textures.ButtonA_BN;
			}
			MySpriteBatch.Draw(ButtonTexture, Location, Color.White);
			DrawStringWithShadow(MySpriteBatch, Text, Location + new Vector2(ButtonTexture.Width + SeparationBetweenButtonAndText, 0), Disabled ? TextColorDisabled : Color.White);
		}

		public int GetButtonWithStringWidth(string Text)
		{
			// Uses ButtonA's width for every button, so other button textures are assumed to be
			// the same width.
			return Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Text).X) + SeparationBetweenButtonAndText + Textures.ButtonA.Width;
		}
		

		public void DrawTwoButtonsWithOptionalMessage(SpriteBatch mySpriteBatch, string buttonAText, string buttonBText, params string[] messageLines)
		{
			// Puts the buttons on the last grid row of the panel content.
			DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Grid2PixelY(PanelContentGridHeight - 1), buttonAText, buttonBText, Textures.ButtonA, Textures.ButtonB, messageLines);
		}

		public void DrawThreeButtonsWithOptionalMessage(SpriteBatch mySpriteBatch, string buttonAText, string buttonBText, string buttonXText, params string[] messageLines)
		{
			DrawThreeButtonsWithOptionalMessage(mySpriteBatch, buttonAText, buttonBText, buttonXText, Textures.ButtonA, Textures.ButtonB, Textures.ButtonX, messageLines);
		}

		public void DrawTwoButtonsWithOptionalMessage(SpriteBatch mySpriteBatch, int y, string button1Text, string button2Text, Texture2D button1Texture, Texture2D button2Texture, params string[] messageLines)
		{
			// Dibujamos el texto normal
			for (int i = 0; i < messageLines.Count(); i++)
			{
				DrawStringWithShadow(mySpriteBatch, messageLines[i], new Vector2(PanelX + PanelPaddingHorizontal, Grid2PixelY(i)), TextColor);
			}

			// En la última línea, dibujamos el primer botón a la izquierda
			const int spacingCommonToBothButtons = 100;
			int button1Width = GetButtonWithStringWidth(button1Text);

			int button2Width = GetButtonWithStringWidth(button2Text);
			int buttonsWidths = button1Width + button2Width + spacingCommonToBothButtons;
			int everythingElse = PanelWidth - buttonsWidths;
			int stuffOnEachSide = everythingElse / 2;

			int x = PanelX + stuffOnEachSide;
			DrawButtonWithString(mySpriteBatch, button1Texture, button1Text, false, new Vector2(x, y));

			// Y, en la última línea, dibujamos el segundo botón a la derecha
			x = PanelX + PanelWidth - stuffOnEachSide - button2Width;
			DrawButtonWithString(mySpriteBatch, button2Texture, button2Text, false, new Vector2(x, y));
		}

		public void DrawThreeButtonsWithOptionalMessage(SpriteBatch mySpriteBatch, string button1Text, string button2Text, string  button3Text, Texture2D button1Texture, Texture2D button2Texture, Texture2D button3Texture, params string[] messageLines)
		{
			// Dibujamos el texto normal
			for (int i = 0; i < messageLines.Count(); i++)
			{
				DrawStringWithShadow(mySpriteBatch, messageLines[i], new Vector2(PanelX + PanelPaddingHorizontal, Grid2PixelY(i)), TextColor);
			}

			// Unlike the two-button layout, the first button sits on the content's left edge and
			// the spare width is split into two equal gaps, so the third button ends at the right
			// edge, give or take a pixel from integer division.
			int y = PanelContentGridHeight - 1;
			int panelLeft = PanelRectangle.Left + PanelPaddingHorizontal;
			int panelRight = PanelRectangle.Right - PanelPaddingHorizontal;
			int button1Width = GetButtonWithStringWidth(button1Text);
			int button2Width = GetButtonWithStringWidth(button2Text);
			int button3Width = GetButtonWithStringWidth(button3Text);
			int spare = panelRight - panelLeft - button1Width - button2Width - button3Width;
			int spacing = spare / 2;

			int x = panelLeft;
			DrawButtonWithString(mySpriteBatch, button1Texture, button1Text, false, new Vector2(x, Grid2PixelY(y)));

			x += button1Width + spacing;
			DrawButtonWithString(mySpriteBatch, button2Texture, button2Text, false, new Vector2(x, Grid2PixelY(y)));

			x += button2Width + spacing;
			// The X texture is drawn here, then DrawButtonWithString draws button3Texture at the
			// same spot on top of it.
			mySpriteBatch.Draw(Textures.ButtonX, new Vector2(x, Grid2PixelY(y)), Color.White);
			DrawButtonWithString(mySpriteBatch, button3Texture, button3Text, false, new Vector2(x, Grid2PixelY(y)));
		}

		

		/// <summary>
		/// Para sobreescribir en cada menú.
		/// </summary>
		public virtual void Draw(SpriteBatch mySpriteBatch)
		{
			// Dibujamos el panel
			mySpriteBatch.Draw(Textures.White, PanelRectangle, PanelColor);

			// Dibujamos una por una las lineas
			for (int i = 0; i < MenuItems.Count; i++)
			{
				int GridY = MenuItemsGridY + i;

				Color MyColorDependingOnState = Color.White;
				if (i == SelectedIndex)
					MyColorDependingOnState = new Color(255, 200, 0);
				// Checked after the selected color, so a disabled item stays gray even when
				// selected.
				if (MenuItems[i].Disabled)
					MyColorDependingOnState = TextColorDisabled;

				string Line = MenuItems[i].Text;

				// Centers each line by the width of the font it will be drawn in, bold for the
				// selected line and regular for the others, so the selected line stays centered.
				Vector2 Location = new Vector2((Constants.ScreenWidth - Convert.ToInt32((i == SelectedIndex ? Textures.MenuBoldSpriteFont : Textures.MenuSpriteFont).MeasureString(Line).X)) / 2, Grid2PixelY(GridY));
				if (!MenuItemsCentered)
					Location.X = PanelX + 40;
				if (i == SelectedIndex)
				    Location.X += (float)(Math.Sin(AnimationAngle) * Constants.MenuAnimationRadius);

                if (i == SelectedIndex)
					this.DrawStringWithShadowBold(mySpriteBatch, Line, Location, MyColorDependingOnState);
				else
					this.DrawStringWithShadow(mySpriteBatch, Line, Location, MyColorDependingOnState);
			}
		}

		public void DisableMenu()
		{
            MenuManager.DisableMenu();
		}

		public bool ShowBuy()
		{
			// The full version returns true without opening the marketplace.
			if(Globals.IsTrial == false)
				return true;

			bool b = true;
			try
			{
				// Opens the marketplace only if the gamer at LastUsedPlayerIndex may buy content.
				// A missing privilege, or any exception such as having no gamer at that index,
				// makes the method return false after showing the can't-buy message box.
				if (Gamer.SignedInGamers[Input.LastUsedPlayerIndex].Privileges.AllowPurchaseContent)
				{
					Guide.ShowMarketplace(Input.LastUsedPlayerIndex);
				}
				else
				{
					b = false;
				}
			}
			catch
			{
				b = false;
			}

			if (b == false)
			{
				Guide.BeginShowMessageBox(Texts.CantBuyMessageBox_Title, Texts.CantBuyMessageBox_Text, new string[] { Texts.OKMessageBox_Button }, 0, MessageBoxIcon.Error, null, null);
			}
			return b;
		}
	}

	/// <summary>
	/// Yes/no panel that asks whether to quit; it has no menu items, only the question text and two
	/// buttons.
	/// </summary>
	public class CMenuExitConfirmation : CMenu
	{
		public override void Show()
		{
			base.Show();
			MenuItems.Clear();

			// Three rows: the question on row 0, an empty row, and the buttons on row 2, the last
			// row.
			PanelContentGridHeight = 3;
			// The panel content is exactly as wide as the question text.
			PanelContentWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Texts.QuitGameQuestion).X);
		}

		public override void Draw(SpriteBatch mySpriteBatch)
		{
			base.Draw(mySpriteBatch);
			DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.Yes, Texts.No, Texts.QuitGameQuestion);
		}

		public override void Update()
		{
			base.Update();
			// Acts only on the frame the button goes down, so holding it does not repeat.
			if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
			{
				// The sound instance is kept so MenuManager can wait for it to finish, signalled
				// by WaitingSoundToExit, before exiting.
				MenuManager.LastPlayingSound = Sounds.MenuSelect.CreateInstance();
                MenuManager.LastPlayingSound.Play();
				MenuManager.WaitingSoundToExit = true;
			}
			else if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
			{
				Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
			}
		}
	}
}
