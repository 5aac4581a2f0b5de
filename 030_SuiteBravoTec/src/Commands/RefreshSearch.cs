/*
 * Three tool bar commands act on the result named by SearcherService.ActiveResule. Refresh runs
 * its search again, close drops it from the cache, and export writes out its result view.
 */
using System.Collections.Generic;
using Framework.Kernel;
using Framework.Rails;
using Framework.Base.Gui;
using Framework.Rails.Gui.Controls;
using Framework.ClientComponents;
using Suite.BravoTec.Services;
using Nii.JSON;
using C1.Win.C1FlexGrid;

namespace Suite.BravoTec.Commands
{
    public class RefreshSearchCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            if (!string.IsNullOrEmpty(SearcherService.ActiveResule))
            {
                Result result = SearcherService.GetResultByName(SearcherService.ActiveResule);
                if (result != null)
                {
                    // Result.Search queries again only when its change flag is set; otherwise it
                    // brings the existing view to the front.
                    result.Search();
                }
            }
        }
    }

    public class CloseSearchCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // An empty or unknown name is allowed: Remove still shows the newest remaining result
            // or clears the pad.
            SearcherService.Remove(SearcherService.ActiveResule);
        }
    }

    /// <summary>The tool bar's ExportCommand acts on the active window only; the result pad exports its shown result itself.</summary>
    public class ExportSearchCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Result result = SearcherService.GetResultByName(SearcherService.ActiveResule);
            if (result != null)
            {
                result.ResultViewInstance.Export();
            }
        }
    }
}
