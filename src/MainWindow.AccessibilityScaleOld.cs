/*
 * Builds the window-scale menu from the JSON scale table arrayJSONWAS. Only the language block
 * whose name equals OSLanguage is read. Each percentage key under it becomes a MenuItem labelled
 * as scale down, plain scale or scale up. That item is bound to an SSWAccessibilityScale built
 * from the language code, the key and its HeightAdjustInPixels, and the object's
 * AccessibilityScaleFunction handles the click. Items go into menuWindowScale and listMenuItemAS,
 * and scale objects into listSSWAccessibilityScale; a failure at any JSON level shows a message
 * box and moves on to the next entry at that level.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using ModernWpf;




using System.Timers;

// JSON
using Newtonsoft.Json.Linq;
using System.Windows.Documents;
using ModernWpf.Controls;
using System.Windows.Media.Animation;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Controls.Primitives;

namespace SophiaScriptWrapper
{
	public partial class MainWindow : Window
	{
		public void SetupWrapperAccessibilityScaleOLD()
		{
			menuAccessibility.Items.Clear();

			// A fresh list is made on each call, so menu items from an earlier run are not kept in
			// it.
			listMenuItemAS = new List<MenuItem>();

			foreach (dynamic arrayJSONWASItems in arrayJSONWAS)
			{
				try
				{
					foreach (dynamic arrayJSONWASItemsItems in arrayJSONWASItems)
					{
						try
						{
							// Called once for each language entry, just before OSLanguage is
							// compared.
							GetLanguageTwoCharacterOfCurrentOperatingSystem();

							if (arrayJSONWASItemsItems.Name.ToString().Trim() == OSLanguage.Trim())
							{
								foreach (dynamic arrayJSONWASItemsGroup in arrayJSONWASItemsItems)
								{
									foreach (dynamic arrayJSONWASItemsItemsItems in arrayJSONWASItemsGroup)
									{
										MenuItem tempMenuItem = new MenuItem();
										string header = "";

										// The key is parsed as a whole-number percentage: "75"
										// gives sScaleDown + " 75%", "100" uses sScale, "125" uses
										// sScaleUp. A non-numeric key throws and is caught by the
										// language-level handler, which drops the rest of that
										// language block.
										if (int.Parse(arrayJSONWASItemsItemsItems.Name) < 100)
										{
											header += (sScaleDown + " "
												+ arrayJSONWASItemsItemsItems.Name + "%");
										}
										else if (int.Parse(arrayJSONWASItemsItemsItems.Name) == 100)
										{
											header += (sScale + " "
												+ arrayJSONWASItemsItemsItems.Name + "%");
										}
										else
										{
											header += (sScaleUp + " "
												+ arrayJSONWASItemsItemsItems.Name + "%");
										}

										tempMenuItem.Header = header;

										SSWAccessibilityScale tempSSWAccessibilityScale = new SSWAccessibilityScale();

										// Runs once per child of the percentage entry; each pass
										// builds a new scale object, then rebinds, rewires and
										// adds the same menu item.
										foreach (dynamic arrayJSONWASItemsItemsItemsItems in arrayJSONWASItemsItemsItems)
										{
											try
											{
												var itemCode = "";
												var itemHeader = "";
												var itemHeightAdjust = "";

												itemCode =
													arrayJSONWASItemsItems.Name.ToString().Trim();

												if (arrayJSONWASItemsItemsItems.Name != null)
												{
													itemHeader =
														arrayJSONWASItemsItemsItems.Name;
												}

												if (arrayJSONWASItemsItemsItemsItems.HeightAdjustInPixels != null)
												{
													itemHeightAdjust =
														arrayJSONWASItemsItemsItemsItems.HeightAdjustInPixels;
												}


												// If this throws, the object from the previous pass,
												// or the empty one made above, is still the one
												// wired to the item below.
												tempSSWAccessibilityScale = new SSWAccessibilityScale(itemCode, itemHeader, itemHeightAdjust);
											}
											catch (Exception exceptionAccessibilityJSONNestOut)
											{
												ModernWpf.MessageBox.Show(
													"Error: " + arrayJSONWASItemsGroup.ToString() + " : "
													+ exceptionAccessibilityJSONNestOut.Message);
											}

											tempMenuItem.DataContext = tempSSWAccessibilityScale;

											tempMenuItem.Click += tempSSWAccessibilityScale.AccessibilityScaleFunction;

											menuWindowScale.Items.Add(tempMenuItem);
											listMenuItemAS.Add(tempMenuItem);
										}

										// Only the object from the last child pass is recorded.
										listSSWAccessibilityScale.Add(tempSSWAccessibilityScale);
									}
								}
							}
						}
						catch (Exception exceptionAccessibilityJSONOut)
						{
							ModernWpf.MessageBox.Show(
								"Error: " + arrayJSONWASItemsItems.ToString() + " : "
								+ exceptionAccessibilityJSONOut.Message);
						}
					}
				}
				catch (Exception exceptionAccessibilityJSONIVOut)
				{
					ModernWpf.MessageBox.Show(
						"Error: " + arrayJSONWASItems.ToString() + " : "
						+ exceptionAccessibilityJSONIVOut.Message);
				}
			}
		}
	}
}
