// Stand-in for the App42 SDK's reply classes that carry score boards, timers, sessions, uploads,
// gifts and social data: plain holders of what the replies read.
using System;
using System.Collections.Generic;

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class Game
    {
        public class Score
        {
            readonly string userName;
            readonly double value;
            readonly int rank;

            public Score(string userName, double value, int rank)
            {
                this.userName = userName;
                this.value = value;
                this.rank = rank;
            }

            public string GetUserName() { return userName; }
            public double GetValue() { return value; }
            public string GetRank() { return rank.ToString(); }
        }

        readonly string name;
        readonly IList<Score> scores;

        public Game(string name, IList<Score> scores)
        {
            this.name = name;
            this.scores = scores;
        }

        public string GetName() { return name; }
        public IList<Score> GetScoreList() { return scores; }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.timer
{
    public class Timer
    {
        public string name;
        public bool isTimerActive;
        public long timeInSeconds;
        public DateTime startTime, endTime, currentTime;

        public string GetName() { return name; }
        public long GetTimeInSeconds() { return timeInSeconds; }
        public bool GetIsTimerActive() { return isTimerActive; }
        public DateTime GetStartTime() { return startTime; }
        public DateTime GetEndTime() { return endTime; }
        public DateTime GetCurrentTime() { return currentTime; }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.session
{
    public class Session
    {
        public class Attribute
        {
            readonly string name, value;

            public Attribute(string name, string value)
            {
                this.name = name;
                this.value = value;
            }

            public string GetName() { return name; }
            public string GetValue() { return value; }
        }

        public string userName, sessionId, invalidatedOn, strResponse;
        public int totalRecords;
        public IList<Attribute> attributes;

        public string GetUserName() { return userName; }
        public string GetSessionId() { return sessionId; }
        public int GetTotalRecords() { return totalRecords; }
        public string GetInvalidatedOn() { return invalidatedOn; }
        public string GetStrResponse() { return strResponse; }
        public IList<Attribute> GetAttributeList() { return attributes; }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.upload
{
    public class Upload
    {
        public class File
        {
            readonly string url;

            public File(string url) { this.url = url; }

            public string GetUrl() { return url; }
        }

        readonly IList<File> files;

        public Upload(IList<File> files) { this.files = files; }

        public IList<File> GetFileList() { return files; }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.social
{
    public class Social
    {
        readonly string userName;

        public Social(string userName) { this.userName = userName; }

        public string GetUserName() { return userName; }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.gift
{
    public class Gift
    {
        public string name, tag, icon, description, displayName;
        public DateTime createdOn;

        public string GetName() { return name; }
        public DateTime GetCreatedOn() { return createdOn; }
        public string GetTag() { return tag; }
        public string GetIcon() { return icon; }
        public string GetDescription() { return description; }
        public string GetDisplayName() { return displayName; }
    }
}
