using System;
using System.Collections.Generic;

namespace Message
{
    public interface IMessageModel
    {
        string CustomData { get; }
    }

    public interface IMessageResult
    {
        IList<IMessageModel> messages { get; }
    }

    public class MessageModel : IMessageModel
    {
        public MessageModel(string id, string title, string imageUrl, string customData, string description,
            DateTime startDate, DateTime endDate, string scope)
        {
            Id = id;
            Title = title;
            ImageUrl = imageUrl;
            CustomData = customData;
            Description = description;
            StartDate = startDate;
            EndDate = endDate;
            Scope = scope;
        }

        public string Id { get; private set; }
        public string Title { get; private set; }
        public string ImageUrl { get; private set; }
        public string CustomData { get; private set; }
        public string Description { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
        public string Scope { get; private set; }
    }
}
