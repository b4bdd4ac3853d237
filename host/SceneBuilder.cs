using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UI.Pagination;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Builds in code the scene that Unity would load, with the values a saved scene would hold, and
	/// starts it. Tests start the app through here too.
	/// </summary>
	public static class SceneBuilder
	{
		static readonly Type[] uiTypes = { typeof(Text), typeof(Image), typeof(Slider), typeof(Button), typeof(Toggle), typeof(InputField), typeof(Canvas), typeof(CanvasGroup), typeof(Animator) };

		/// <summary>
		/// A new run: the scene is built, Awake and Start run, then the first frame.
		/// </summary>
		public static void Start()
		{
			PlayerLoop.Reset();
			Build();
			PlayerLoop.Start();
			PlayerLoop.Frame();
		}

		public static void Build()
		{
			// One object per script; SaveLoad and Statistics share one.
			var scripts = new List<MonoBehaviour>
			{
				new GameObject("ButtonFunctionality").AddComponent<ButtonFunctionality>(),
				new GameObject("FartSynth").AddComponent<FartSynth>(),
				new GameObject("ScreenControl").AddComponent<ScreenControl>(),
				new GameObject("MotionDetection").AddComponent<MotionDetection>(),
				new GameObject("MotionButtonFunctions").AddComponent<MotionButtonFunctions>(),
				new GameObject("FartMusic").AddComponent<FartMusic>(),
				new GameObject("RandomWords").AddComponent<RandomWords>(),
			};
			SaveLoad saveLoad = new GameObject("SaveLoad").AddComponent<SaveLoad>();
			scripts.Add(saveLoad);
			scripts.Add(saveLoad.gameObject.AddComponent<Statistics>());
			scripts.Add(new GameObject("Ads").AddComponent<GoogleMobileAdsDemoScript>());

			// The screens: pages that slide, no ScrollRect, only the first shown.
			PagedRect screens = Pager("Screens", saveLoad, "Player", "Build-A-Fart", "Motion / Timer", "Jukebox");
			screens.Pages.Skip(1).ToList().ForEach(p => p.gameObject.SetActive(false));
			screens.readyUpdateStart = true;

			// The fart list: built-in preset pages in a horizontal ScrollRect, buttons made by SaveLoad.
			PagedRect fartList = Pager("FartList", saveLoad, "Preset 1", "Preset 2");
			fartList.DefaultPagination = false;
			fartList.ScrollRect = fartList.gameObject.AddComponent<ScrollRect>();
			fartList.ScrollRect.content = (RectTransform)fartList.Viewport.transform;
			fartList.ScrollRect.vertical = false;
			fartList.NewPageTemplate = saveLoad.TemplatePage = NewPage(fartList.transform, "NewPageTemplate");
			Element<Text>(fartList.NewPageTemplate.transform, "Title");
			fartList.FartListPagination = Element<Transform>(fartList.transform, "FartListPagination").gameObject;
			fartList.ButtonTemplate_CurrentPage = NewButton(fartList.transform, "ButtonTemplate_CurrentPage");
			fartList.ButtonTemplate_OtherPages = NewButton(fartList.transform, "ButtonTemplate_OtherPages");
			fartList.ButtonTemplate_DisabledPage = NewButton(fartList.transform, "ButtonTemplate_DisabledPage");
			fartList.Pagination = Element<Transform>(fartList.transform, "Pagination").gameObject;
			fartList.Button_PreviousPage = NewButton(fartList.Pagination.transform, "Button_PreviousPage");
			fartList.Button_NextPage = NewButton(fartList.Pagination.transform, "Button_NextPage");
			fartList.Button_FirstPage = NewButton(fartList.Pagination.transform, "Button_FirstPage");
			fartList.Button_LastPage = NewButton(fartList.Pagination.transform, "Button_LastPage");
			fartList.PageChangedEvent.AddListener((newPage, previousPage) => saveLoad.LoadUserValues());

			ButtonFunctionality buttons = (ButtonFunctionality)scripts[0];
			buttons.paginationScript = screens;
			buttons.fartListScript = saveLoad.FartListScript = fartList;
			buttons.rippleScript = Element<UIRipple>(null, "rippleScript").gameObject;
			((ScreenControl)scripts[2]).backgrounds.AddRange(new[] { new Sprite(), new Sprite() });

			// Every other reference: the one instance of a script, or a new element named after the field.
			foreach (MonoBehaviour script in scripts)
			{
				foreach (FieldInfo field in script.GetType().GetFields().Where(f => f.GetValue(script) == null))
				{
					if (uiTypes.Contains(field.FieldType))
					{
						Component element = (Component)typeof(SceneBuilder).GetMethod("Element").MakeGenericMethod(field.FieldType).Invoke(null, new object[] { null, field.Name });
						if (element is Slider)
						{
							Element<Image>(element.transform, "Fill");
						}
						field.SetValue(script, element);
					}
					else if (typeof(MonoBehaviour).IsAssignableFrom(field.FieldType))
					{
						field.SetValue(script, scripts.FirstOrDefault(field.FieldType.IsInstanceOfType));
					}
					else if (field.FieldType == typeof(GameObject))
					{
						field.SetValue(script, new GameObject(field.Name));
					}
					else if (field.FieldType == typeof(Sprite))
					{
						field.SetValue(script, new Sprite());
					}
				}
			}
			saveLoad.placeholderText.text = "Name your fart";
			// Overlays that the scripts only show start hidden.
			foreach (string overlay in new[] { "buildTutorial", "tutorialInfo1", "mainMenuObject", "help1", "help2", "help3", "help4", "warningText" })
			{
				GameObject.Find(overlay).SetActive(false);
			}
		}

		/// <summary>
		/// A new object named name under parent, with a T on it.
		/// </summary>
		public static T Element<T>(Transform parent, string name) where T : Component, new()
		{
			GameObject element = new GameObject(name);
			element.transform.SetParent(parent);
			return element.GetComponent<T>() ?? element.AddComponent<T>();
		}

		static PagedRect Pager(string name, SaveLoad saveLoad, params string[] pageTitles)
		{
			PagedRect pager = Element<PagedRect>(null, name);
			pager.Viewport = Element<Viewport>(pager.transform, "Viewport").gameObject;
			pager.Pages.AddRange(pageTitles.Select(title => NewPage(pager.Viewport.transform, title)));
			pager.DefaultPage = 1;
			pager.SaveLoadScript = saveLoad;
			return pager;
		}

		static Page NewPage(Transform parent, string title)
		{
			Page page = Element<Page>(parent, title);
			page.PageTitle = title;
			return page;
		}

		static PaginationButton NewButton(Transform parent, string name)
		{
			PaginationButton button = Element<PaginationButton>(parent, name);
			button.gameObject.AddComponent<Image>();
			button.Button = button.gameObject.AddComponent<Button>();
			Element<Text>(button.transform, "Text");
			return button;
		}
	}
}
