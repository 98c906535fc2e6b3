namespace RallaLin.ViewModels
{
    /// <summary>
    /// Common shape of each wizard page view model.
    /// </summary>
    interface IPageViewModel
    {
        //The name of view model
        string Name { get; }

        string StepText { get; set; }
    }
}
