/// <summary>
/// Lists three camera views: Normal, TopView and FrontView.
/// </summary>
public enum CameraViews { Normal, TopView, FrontView }
