/*
 * Implements a small floating, semi-transparent tool window owned by MainForm, whose toolbar picks
 * the drawing instrument and whose color box holds the user's background and foreground colors.
 * Clicking a button sets MainForm.ActiveInstrument and CurrentCursor and, for some buttons, acts
 * directly on the active MDI ChildForm (zoom out, crop, selections). Two indexes shared across the
 * handlers track button state: nLastButton is the button under the mouse and nPushedButton is the
 * toggle button currently down, each -1 when none. Each button's images follow the rule index*2
 * for normal and index*2+1 for highlighted, which the hover and click code rely on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelreRia
{
	public class ToolForm: Form
	{
		#region Private members

		
		private System.Windows.Forms.ImageList InstrumentsImageList;
		private System.Windows.Forms.ToolBarButton InstrumentLensButton;
		private System.Windows.Forms.ToolBarButton InstrumentZoomInButton;
		private System.Windows.Forms.ToolBarButton InstrumentZoomOutButton;
		private System.Windows.Forms.ToolBarButton InstrumentCropButton;
		private System.Windows.Forms.ToolBarButton InstrumentSelectionButton;
		private System.Windows.Forms.ToolBarButton InstrumentFreehandButton;
		private System.Windows.Forms.ToolBar toolBar;
		private System.ComponentModel.IContainer components;
		private PrilaRen.ColorBox colorBox;
		private System.Windows.Forms.ToolBarButton InstrumentFloodFillButton;
		private System.Windows.Forms.ToolBarButton InstrumentColorReplaceButton;
		private System.Windows.Forms.ToolBarButton InstrumentDropperButton;
		private System.Windows.Forms.ToolBarButton InstrumentBrushButton;
		private System.Windows.Forms.ToolBarButton InstrumentTextButton;
		private System.Windows.Forms.ToolBarButton InstrumentDateButton;
		/// <summary>
		/// Index of the toolbar button last highlighted by hovering, or -1 after the mouse leaves
		/// the toolbar.
		/// </summary>
		int nLastButton = -1;
		/// <summary>
		/// Index of the toggle button kept pushed as the active instrument, or -1; clicking another
		/// toggle releases the previous one.
		/// </summary>
		int nPushedButton = -1;

		#endregion

		#region Constructor and Destructor

		public ToolForm()
		{
			InitializeComponent();
			
			Text = " ";
			
		}

		#endregion

		#region Override functions

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Win Form Designer generated code
	
		/// <summary>
		/// Builds the toolbar in the fixed order that the index math relies on: button i gets image
		/// i*2 (ZoomIn 0, ZoomOut 2, ... Date 22), so reordering buttons or images breaks the
		/// highlight and reset logic. ZoomOut and Crop are plain buttons; the rest are toggles.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ToolForm));
			this.InstrumentsImageList = new System.Windows.Forms.ImageList(this.components);
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.InstrumentZoomInButton = new System.Windows.Forms.ToolBarButton();
			this.InstrumentZoomOutButton = new System.Windows.Forms.ToolBarButton();
			this.InstrumentLensButton = new System.Windows.Forms.ToolBarButton();
			this.InstrumentCropButton = new System.Windows.Forms.ToolBarButton();
			this.InstrumentSelectionButton = new System.Windows.Forms.ToolBarButton();
			this.InstrumentFreehandButton = new System.Windows.Forms.ToolBarButton();
			this.InstrumentFloodFillButton = new System.Windows.Forms.ToolBarButton();
			this.InstrumentColorReplaceButton = new System.Windows.Forms.ToolBarButton();
			this.InstrumentDropperButton = new System.Windows.Forms.ToolBarButton();
			this.InstrumentBrushButton = new System.Windows.Forms.ToolBarButton();
			this.InstrumentTextButton = new System.Windows.Forms.ToolBarButton();
			this.InstrumentDateButton = new System.Windows.Forms.ToolBarButton();
			this.colorBox = new PrilaRen.ColorBox();
			this.SuspendLayout();
			// 
			// InstrumentsImageList
			// 
			this.InstrumentsImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.InstrumentsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("InstrumentsImageList.ImageStream")));
			this.InstrumentsImageList.TransparentColor = System.Drawing.Color.White;
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.AutoSize = false;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.InstrumentZoomInButton,
																					   this.InstrumentZoomOutButton,
																					   this.InstrumentLensButton,
																					   this.InstrumentCropButton,
																					   this.InstrumentSelectionButton,
																					   this.InstrumentFreehandButton,
																					   this.InstrumentFloodFillButton,
																					   this.InstrumentColorReplaceButton,
																					   this.InstrumentDropperButton,
																					   this.InstrumentBrushButton,
																					   this.InstrumentTextButton,
																					   this.InstrumentDateButton});
			this.toolBar.ButtonSize = new System.Drawing.Size(28, 28);
			this.toolBar.Divider = false;
			this.toolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.InstrumentsImageList;
			this.toolBar.Location = new System.Drawing.Point(2, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(50, 145);
			this.toolBar.TabIndex = 5;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			this.toolBar.MouseHover += new System.EventHandler(this.toolBar_MouseHover);
			this.toolBar.MouseLeave += new System.EventHandler(this.toolBar_MouseLeave);
			this.toolBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolBar_MouseMove);
			this.toolBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolBar_MouseDown);
			// 
			// InstrumentZoomInButton
			// 
			this.InstrumentZoomInButton.ImageIndex = 0;
			this.InstrumentZoomInButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InstrumentZoomInButton.ToolTipText = "ZoomIn";
			// 
			// InstrumentZoomOutButton
			// 
			this.InstrumentZoomOutButton.ImageIndex = 2;
			this.InstrumentZoomOutButton.ToolTipText = "ZoomOut";
			// 
			// InstrumentLensButton
			// 
			this.InstrumentLensButton.ImageIndex = 4;
			this.InstrumentLensButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InstrumentLensButton.ToolTipText = "Lens";
			// 
			// InstrumentCropButton
			// 
			this.InstrumentCropButton.ImageIndex = 6;
			this.InstrumentCropButton.ToolTipText = "Crop";
			// 
			// InstrumentSelectionButton
			// 
			this.InstrumentSelectionButton.ImageIndex = 8;
			this.InstrumentSelectionButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InstrumentSelectionButton.ToolTipText = "Rectangular Selection";
			// 
			// InstrumentFreehandButton
			// 
			this.InstrumentFreehandButton.ImageIndex = 10;
			this.InstrumentFreehandButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InstrumentFreehandButton.ToolTipText = "Freehand Selection";
			// 
			// InstrumentFloodFillButton
			// 
			this.InstrumentFloodFillButton.ImageIndex = 12;
			this.InstrumentFloodFillButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InstrumentFloodFillButton.ToolTipText = "FloodFill";
			// 
			// InstrumentColorReplaceButton
			// 
			this.InstrumentColorReplaceButton.ImageIndex = 14;
			this.InstrumentColorReplaceButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InstrumentColorReplaceButton.ToolTipText = "Color Replacer";
			// 
			// InstrumentDropperButton
			// 
			this.InstrumentDropperButton.ImageIndex = 16;
			this.InstrumentDropperButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InstrumentDropperButton.ToolTipText = "Dropper";
			// 
			// InstrumentBrushButton
			// 
			this.InstrumentBrushButton.ImageIndex = 18;
			this.InstrumentBrushButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InstrumentBrushButton.ToolTipText = "Brush";
			// 
			// InstrumentTextButton
			// 
			this.InstrumentTextButton.ImageIndex = 20;
			this.InstrumentTextButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InstrumentTextButton.ToolTipText = "Insert text";
			// 
			// InstrumentDateButton
			// 
			this.InstrumentDateButton.ImageIndex = 22;
			this.InstrumentDateButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InstrumentDateButton.ToolTipText = "Insert date";
			// 
			// colorBox
			// 
			this.colorBox.backColor = System.Drawing.Color.Red;
			this.colorBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(222)), ((System.Byte)(227)), ((System.Byte)(232)));
			this.colorBox.foreColor = System.Drawing.Color.Blue;
			this.colorBox.Location = new System.Drawing.Point(-4, 144);
			this.colorBox.Name = "colorBox";
			this.colorBox.Size = new System.Drawing.Size(49, 46);
			this.colorBox.TabIndex = 6;
			this.colorBox.MouseLeave += new System.EventHandler(this.colorBox_MouseLeave);
			// 
			// ToolForm
			// 
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(244)));
			this.ClientSize = new System.Drawing.Size(50, 192);
			this.ControlBox = false;
			this.Controls.Add(this.colorBox);
			this.Controls.Add(this.toolBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ToolForm";
			this.Opacity = 0.85F;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.ToolForm_Load);
			this.MouseLeave += new System.EventHandler(this.ToolForm_MouseLeave);
			this.ResumeLayout(false);

		}
		#endregion

		#region PrivateEvents
		private void ToolForm_Load(object sender, System.EventArgs e)
		{
		}


		private void toolBar_MouseHover(object sender, System.EventArgs e)
		{
		
		}


		/// <summary>
		/// Highlights the button under the cursor by moving it to its odd image and returns the
		/// previously highlighted button to its even image; the pushed button is skipped in both
		/// steps so its look is kept.
		/// </summary>
		private void toolBar_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point mousePoint = new Point(e.X, e.Y);

			for (int i=0; i < toolBar.Buttons.Count; i++)
			{
				// The i != nLastButton check means work is done only when the cursor enters a new
				// button, not on every move inside one.
				if ( toolBar.Buttons[i].Rectangle.Contains(mousePoint) && i != nLastButton )
				{
					if (nLastButton!= -1 && nLastButton != nPushedButton)
					{
						toolBar.Buttons[nLastButton].ImageIndex = nLastButton*2;
						toolBar.Refresh();
					}
						// Example: moving from button 2 to button 3 with nothing pushed sets
						// button 2's image from 5 back to 4 and button 3's from 6 to 7.
						if (i != nPushedButton) toolBar.Buttons[i].ImageIndex += 1;
						nLastButton = i;
						toolBar.ShowToolTips = true;		
						// Takes focus to this tool window while the cursor is over the toolbar;
						// the leave handlers give it back to MainForm.
						this.Focus();
				}
				
			}


		}


		/// <summary>
		/// Clears the hover highlight unless that button is the pushed one, forgets it, and hands
		/// focus to the owning MainForm.
		/// </summary>
		private void toolBar_MouseLeave(object sender, System.EventArgs e)
		{
			if (nLastButton!= -1 && nLastButton != nPushedButton)
				toolBar.Buttons[nLastButton].ImageIndex = nLastButton*2;
			nLastButton = -1;
			//Focus on Main Form

			MainForm mainForm = (MainForm)Owner;
			mainForm.Focus();
		}


		/// <summary>
		/// Click handler: first updates the pushed-toggle bookkeeping, then runs the branch for the
		/// clicked button, and finally picks the child form's context menu from the resulting
		/// instrument.
		/// </summary>
		private void toolBar_ButtonClick(object sender, 
			System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The owner's active MDI child is the image the tools act on; it is null when no image
			// is open.
			ChildForm childForm = (ChildForm)Owner.ActiveMdiChild;
			MainForm mainForm = (MainForm)Owner;

			//child form does not exist
			if (childForm == null)
			{
				// With no image open the click is undone: the clicked button and any previously
				// pushed toggle are released, and the instrument falls back to Pointer with the
				// default cursor.
				int indexButton = e.Button.Parent.Buttons.IndexOf(e.Button);
				toolBar.Buttons[indexButton].Pushed = false;

				if (mainForm != null)
				{
					mainForm.ActiveInstrument = Instruments.Pointer;
					mainForm.CurrentCursor = Cursors.Default;
				}

				if (nPushedButton != -1)
				{
					toolBar.Buttons[nPushedButton].Pushed = false;
					toolBar.Buttons[nPushedButton].ImageIndex = nPushedButton*2;
				}

				nPushedButton = -1;

				return;
			}

			
			//Change button states

			if (e.Button.Style == ToolBarButtonStyle.ToggleButton)
			{

				// Pushing a new toggle releases the previous one and turns off both selection
				// modes on the child, so only one toggle stays down.
				if (e.Button.Pushed)
				{
					if (nPushedButton != -1)
					{
						toolBar.Buttons[nPushedButton].Pushed = false;
						toolBar.Buttons[nPushedButton].ImageIndex = nPushedButton*2;
						childForm.RectSelectionMode = false;
						childForm.FreeSelectionMode = false;
					}

					nPushedButton = e.Button.Parent.Buttons.IndexOf(e.Button);
				}
				else
				{
						// Releasing the pushed toggle gives it image index*2+1, the highlighted
						// one, since the mouse is still over it; e.g. releasing Lens (index 2)
						// shows image 5.
						if (nPushedButton != -1)
						{
							toolBar.Buttons[nPushedButton].ImageIndex = nPushedButton*2 + 1;
						}

						nPushedButton = -1;
				}
			}

				//click Zoom In button
				if ((e.Button == InstrumentZoomInButton) && (childForm != null))
				{
					if (e.Button.Pushed)
					{
						mainForm.ActiveInstrument = Instruments.Zoom;

						// The cursor shape comes from a .cur resource embedded in this assembly.
						mainForm.CurrentCursor =
							new Cursor(GetType().Assembly.GetManifestResourceStream("BelreRia.magnify.cur"));
					}
					else
					{
						mainForm.ActiveInstrument = Instruments.Pointer;
						mainForm.CurrentCursor = Cursors.Default;
					}
				}


				//click Zoom Out button

				if ((e.Button == InstrumentZoomOutButton) &&(childForm != null))
				{
					// Zoom out is a one-shot action, so it drops any zoom instrument and releases
					// whichever toggle is pushed before shrinking the image.
					if (mainForm.ActiveInstrument == Instruments.Zoom)
					{
						mainForm.ActiveInstrument = Instruments.Pointer;
						mainForm.CurrentCursor = Cursors.Default;
					}

					if (nPushedButton != -1)
					{
						toolBar.Buttons[nPushedButton].Pushed = false;
						toolBar.Buttons[nPushedButton].ImageIndex = nPushedButton*2;
					}

					nPushedButton = -1;
					
					childForm.ZoomOut();
				}
	
				//click Crop button
				if ( (e.Button == InstrumentCropButton) && (childForm != null) )
				{
					// Crop reuses the child form's menu handler, passing nulls for sender and
					// arguments.
					childForm.menuItemCrop_Click(null,null);
				}


				//click Lens button
				if (e.Button == InstrumentLensButton)
				{
					// Lens keeps the default cursor in both states; its effect shows through the
					// context menu set at the end of this method.
					if (e.Button.Pushed)
						mainForm.ActiveInstrument = Instruments.Lens;
					else
						mainForm.ActiveInstrument = Instruments.Pointer;

					mainForm.CurrentCursor = Cursors.Default;
				}

				//click Flood Fill Button
				if (e.Button == InstrumentFloodFillButton)
				{
					if (e.Button.Pushed)
					{
						mainForm.ActiveInstrument = Instruments.Fill;

						mainForm.CurrentCursor =
							new Cursor(GetType().Assembly.GetManifestResourceStream("BelreRia.FloodFill.cur"));
					}
					else
					{
						mainForm.ActiveInstrument = Instruments.Pointer;
						mainForm.CurrentCursor = Cursors.Default;
					}
				} 
			
				//click Color Replacer Button
				if (e.Button == InstrumentColorReplaceButton)
				{
					if (e.Button.Pushed)
					{
						mainForm.ActiveInstrument = Instruments.ColorReplacer;

						// Color Replacer reuses the flood-fill cursor.
						mainForm.CurrentCursor =
							new Cursor(GetType().Assembly.GetManifestResourceStream("BelreRia.FloodFill.cur"));
					}
					else
					{
						mainForm.ActiveInstrument = Instruments.Pointer;
						mainForm.CurrentCursor = Cursors.Default;
					}
				} 

				//click Date Button

				if (e.Button == InstrumentDateButton)
				{
					if (e.Button.Pushed)
					{
						mainForm.ActiveInstrument = Instruments.Calendar;
						// Date and text insertion both use the system cross cursor instead of a
						// resource cursor.
						mainForm.CurrentCursor = Cursors.Cross;
					}
					else
					{
						mainForm.ActiveInstrument = Instruments.Pointer;
						mainForm.CurrentCursor = Cursors.Default;
					}
				} 

				//click Insert Text Button

				if (e.Button == InstrumentTextButton)
				{
					if (e.Button.Pushed)
					{
						mainForm.ActiveInstrument = Instruments.Text;
						mainForm.CurrentCursor = Cursors.Cross;
					}
					else
					{
						mainForm.ActiveInstrument = Instruments.Pointer;
						mainForm.CurrentCursor = Cursors.Default;
					}
				} 

				//click Dropper Button

				if (e.Button == InstrumentDropperButton)
				{
					if (e.Button.Pushed)
					{
						mainForm.ActiveInstrument = Instruments.Dropper;

						mainForm.CurrentCursor =
							new Cursor(GetType().Assembly.GetManifestResourceStream("BelreRia.ColorPick.cur"));
					}
					else
					{
						mainForm.ActiveInstrument = Instruments.Pointer;
						mainForm.CurrentCursor = Cursors.Default;
					}
				}

				//click Brush Button

				if (e.Button == InstrumentBrushButton)
				{
					if (e.Button.Pushed)
					{
						mainForm.ActiveInstrument = Instruments.Brush;

						mainForm.CurrentCursor =
							new Cursor(GetType().Assembly.GetManifestResourceStream("BelreRia.Brush.cur"));
					}
					else
					{
						mainForm.ActiveInstrument = Instruments.Pointer;
						mainForm.CurrentCursor = Cursors.Default;
					}
				}

				//click Rect Selection Button			
				if (e.Button == InstrumentSelectionButton)
				{
					// Any existing selection is discarded first: if it holds a region, its
					// animation timer is stopped and the child repainted, then the selection is
					// disposed.
					if (childForm.ImageSelection != null)
					{
						if (childForm.ImageSelection.HasSelection)
						{
							if (childForm.SelectionAnimateTimer.Enabled)
								childForm.SelectionAnimateTimer.Stop();
							childForm.Refresh();
						}

						childForm.ImageSelection.Dispose();
						childForm.ImageSelection = null;
					}

					//new image selection exist

					if (e.Button.Pushed)
					{
						mainForm.ActiveInstrument = Instruments.RectangleSelection;
				
						mainForm.CurrentCursor =
							new Cursor (GetType().Assembly.GetManifestResourceStream(
							"BelreRia.RectSelection.cur"));

							// A new rectangular Selection bound to the child form is created, and
							// rectangle mode is switched on.
							childForm.ImageSelection = new Selection(childForm, SelectionType.Rect);

							childForm.RectSelectionMode = true;
						
					}
					else
					{
						mainForm.ActiveInstrument = Instruments.Pointer;
						mainForm.CurrentCursor = Cursors.Default;

						childForm.RectSelectionMode = false;
						childForm.FreeSelectionMode = false;
					}

				}

				//click Freehand Selection Button	
				
				if (e.Button == InstrumentFreehandButton)
				{
					// Same teardown as for the rectangular selection, before a free-form Selection
					// replaces it.
					if (childForm.ImageSelection!= null)
					{
						if (childForm.ImageSelection.HasSelection)
						{
							if (childForm.SelectionAnimateTimer.Enabled)
								childForm.SelectionAnimateTimer.Stop();
							childForm.Refresh();
						}
				
						childForm.ImageSelection.Dispose();
						childForm.ImageSelection = null;
					}

					//new image selection exists

					if (e.Button.Pushed)
					{
						mainForm.ActiveInstrument = Instruments.FreeHandSelection;
				
						mainForm.CurrentCursor =
							new Cursor (GetType().Assembly.GetManifestResourceStream(
							"BelreRia.FreeSelection.cur"));

						childForm.ImageSelection = new Selection(childForm, SelectionType.Free);

						childForm.FreeSelectionMode = true;
						
					}
					else
					{
						mainForm.ActiveInstrument = Instruments.Pointer;
						mainForm.CurrentCursor = Cursors.Default;

						childForm.RectSelectionMode = false;
						childForm.FreeSelectionMode = false;
					}

				}

				//set context menu for child form
				if ( mainForm.ActiveInstrument == Instruments.Lens)
				{
					childForm.ContextMenu = mainForm.LensMenu;
				}
				else
				{
					childForm.ContextMenu = null;
				}
			
		}


		private void toolBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Returns the last hovered button to its base image and releases it, then repaints the
		/// toolbar; it works from nLastButton, not nPushedButton.
		/// </summary>
		public void ResetButtonsState()
		{
			toolBar.Buttons[nLastButton].ImageIndex = nLastButton*2;
			toolBar.Buttons[nLastButton].Pushed = false;
			toolBar.Refresh();
		}

		/// <summary>
		/// Leaving the tool window or its color box hands focus back to the owning MainForm, as the
		/// toolbar leave handler does.
		/// </summary>
		private void ToolForm_MouseLeave(object sender, System.EventArgs e)
		{
			//Focus on Main Form

			MainForm mainForm = (MainForm)Owner;
			mainForm.Focus();
		}

		private void colorBox_MouseLeave(object sender, System.EventArgs e)
		{
			//Focus on Main Form

			MainForm mainForm = (MainForm)Owner;
			mainForm.Focus();
		}
	#endregion	
	
		#region Properties
		/// <summary>
		/// Both color properties pass straight through to the color box fields, which the designer
		/// starts as red and blue.
		/// </summary>
		public Color UserBackColor
		{
			get
			{
				return colorBox.backColor;
			}

			set
			{
				colorBox.backColor = value;
			}
		}

		public Color UserForeColor
		{
			get
			{
				return colorBox.foreColor;
			}

			set
			{
				colorBox.foreColor = value;
			}
		}
		#endregion	
	}
}
