/*
 * Bindable menu entry whose Title and Highlight setters raise PropertyChanged only when the value
 * actually changes, so bound views refresh just on real changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;

namespace TextToSpeechApp
{
    public class MDPMasterMenuItem : INotifyPropertyChanged
    {
		public event PropertyChangedEventHandler PropertyChanged;
		public MDPMasterMenuItem()
        {
        }
		public int Id { get; set; }
		/// <summary>
		/// These backing stores are public, so assigning them directly skips the change
		/// notification.
		/// </summary>
		public string _title { get; set; }
		public Color _highlight { get; set; }
		public Type TargetType { get; set; }
		public string IconSource { get; set; }
		public Color Highlight
		{
			get { return _highlight; }
			set
			{
				if (_highlight == value)
					return;

				_highlight = value;
				OnPropertyChanged("Highlight");
			}
		}
		public string Title
		{
			get { return _title; }
			set
			{
				if (_title == value)
					return;

				_title = value;
				OnPropertyChanged("Title");
			}
		}

		public void OnPropertyChanged(string prop = "")
		{
			// Nothing is raised when no handler is subscribed.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(prop));
			}
		}
	}
}
