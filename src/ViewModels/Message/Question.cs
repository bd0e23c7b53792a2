using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ApplicantApp.ViewModels.Message
{
    /// <summary>
    /// One survey question with its scale options and the applicant's answer; AnswerText follows
    /// Answer, showing the text of the chosen option.
    /// </summary>
    public class Question : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Guid Id { get; set; }
        public string Text { get; set; }
        public int AnswerType { get; set; }
        public List<OptionItemModel> Options { get; set; }

        int? _answer;
        public int? Answer
        {
            get => _answer;

            set
            {
                if (_answer == value) return;
                _answer = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Answer)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AnswerText)));
            }
        }

        public string AnswerText => Options?.FirstOrDefault(o => o.Value == Answer)?.Text;
    }
}
