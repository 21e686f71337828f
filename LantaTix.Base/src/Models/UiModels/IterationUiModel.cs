/*
 * Bindable view of an iteration. Name, both dates and SprintStatus raise PropertyChanged through
 * SetProperty when their values change. Id, Path and Url are plain auto-properties that are set
 * without any notification.
 */
using System;
using LantaTix.Base.Models.UiModels.Enums;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class IterationUiModel : BindableBase
    {
        private string _name;
        /// <summary>
        /// Both dates are nullable; null means no date is set, and SetProperty still reports a
        /// change between null and a value.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _finishDate;
        private SprintStatusEnum _sprintStatus;

        public string Id { get; set; }
        public string Path { get; set; }
        public string Url { get; set; }
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        public DateTime? StartDate
        {
            get => _startDate;
            set => SetProperty(ref _startDate, value);
        }
        public DateTime? FinishDate
        {
            get => _finishDate;
            set => SetProperty(ref _finishDate, value);
        }
        public SprintStatusEnum SprintStatus
        {
            get => _sprintStatus;
            set => SetProperty(ref _sprintStatus, value);
        }
    }
}
