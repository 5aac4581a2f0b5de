/*
 * Holds lazily built, process-wide views of the panel controllers. AllPanels collects every
 * PanelController from WebHost.Instance.Controllers keyed by Name. AddedPanels and NotAddedPanels
 * split that set by whether ControllersSetting holds a non-empty "panel" value for the name.
 * AddPanel and RemovePanel update both cached views and the setting together, because once built
 * the caches are never rebuilt from settings.
 */
using System.Collections.Generic;

namespace Framework.WebHost
{
    public static class PanelService
    {
        static IDictionary<string, PanelController> _allPanels = null;
        public static IDictionary<string, PanelController> AllPanels
        {
            get
            {
                if (_allPanels == null)
                {
                    _allPanels = new Dictionary<string, PanelController>();
                    foreach (IController controller in WebHost.Instance.Controllers)
                    {
                        if (controller is PanelController)
                        {
                            // Add throws if two panel controllers share the same Name.
                            _allPanels.Add(controller.Name, controller as PanelController);
                        }     
                    }
                }
                return _allPanels;
            }
        }
        static IDictionary<string, PanelController> _addedPanels = null;
        public static IDictionary<string, PanelController> AddedPanels
        {
            get
            {
                if (_addedPanels == null)
                {
                    _addedPanels = new Dictionary<string, PanelController>();
                    foreach (string panel in AllPanels.Keys)
                    {
                        if (IsPanelAdded(panel))
                        {
                            _addedPanels.Add(panel, AllPanels[panel]);
                        }
                    }
                }
                return _addedPanels;
            }
        }
        static IDictionary<string, PanelController> _notAddedPanels = null;
        public static IDictionary<string, PanelController> NotAddedPanels
        {
            get
            {
                if (_notAddedPanels == null)
                {
                    _notAddedPanels = new Dictionary<string, PanelController>();
                    foreach (string panel in AllPanels.Keys)
                    {
                        if (!IsPanelAdded(panel))
                        {
                            _notAddedPanels.Add(panel, AllPanels[panel]);
                        }
                    }
                }
                return _notAddedPanels;
            }
        }

        public static bool IsPanelAdded(string panel)
        {
            // A setting without a non-empty "panel" member counts as not added.
            return ControllersSetting.HasProperty(panel) && !string.IsNullOrEmpty(ControllersSetting.GetProperty(panel).optString("panel"));
        }
        internal static void AddPanel(string panel)
        {
            // Only known panels that are not yet added are changed. The caches are updated before
            // the setting is written, so a first-time build of AddedPanels here still sees the
            // panel as not added.
            if (AllPanels.ContainsKey(panel) && !IsPanelAdded(panel))
            {
                AddedPanels[panel] = AllPanels[panel];
                NotAddedPanels.Remove(panel);
                ControllersSetting.SetProperty(panel, "{ panel : " + panel + " }");
            }
        }
        internal static void RemovePanel(string panel)
        {
            if (ControllersSetting.HasProperty(panel) && AddedPanels.ContainsKey(panel))
            {
                AddedPanels.Remove(panel);
                NotAddedPanels[panel] = AllPanels[panel];
                // The whole stored setting for the panel is dropped, not just its panel member.
                ControllersSetting.RemoveProperty(panel);
            }
        }
    }
}
