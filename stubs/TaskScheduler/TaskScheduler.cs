// Stand-in for the Windows Task Scheduler: its COM interop types (namespace TaskScheduler) and the
// service behind them, so that QuickPresent runs under Mono on Linux. Only the members that
// AppTaskScheduler calls are here. Registered tasks are kept as task XML files, in the Task
// Scheduler's own schema, under the user's local application data, so one run finds the next's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace TaskScheduler
{
    public enum _TASK_COMPATIBILITY { TASK_COMPATIBILITY_V2_1 = 3 }
    public enum _TASK_RUNLEVEL { TASK_RUNLEVEL_HIGHEST = 1 }
    public enum _TASK_TRIGGER_TYPE2 { TASK_TRIGGER_DAILY = 2, TASK_TRIGGER_LOGON = 9 }
    public enum _TASK_ACTION_TYPE { TASK_ACTION_EXEC = 0 }
    public enum _TASK_CREATION { TASK_CREATE_OR_UPDATE = 6 }
    public enum _TASK_LOGON_TYPE { TASK_LOGON_NONE = 0 }

    public interface ITaskService
    {
        void Connect(object serverName, object user, object domain, object password);
        ITaskDefinition NewTask(uint flags);
        ITaskFolder GetFolder(string path);
    }

    public interface ITaskDefinition
    {
        IRegistrationInfo RegistrationInfo { get; }
        ITaskSettings Settings { get; }
        IPrincipal Principal { get; }
        ITriggerCollection Triggers { get; }
        IActionCollection Actions { get; }
    }

    public interface IRegistrationInfo { string Author { get; set; } }

    public interface ITaskSettings
    {
        bool Enabled { get; set; }
        _TASK_COMPATIBILITY Compatibility { get; set; }
    }

    public interface IPrincipal { _TASK_RUNLEVEL RunLevel { get; set; } }

    public interface ITriggerCollection { ITrigger Create(_TASK_TRIGGER_TYPE2 type); }

    public interface ITrigger
    {
        string Id { get; set; }
        string StartBoundary { get; set; }
        bool Enabled { get; set; }
    }

    public interface ILogonTrigger : ITrigger { string Delay { get; set; } }

    public interface IDailyTrigger : ITrigger { }

    public interface IActionCollection { IAction Create(_TASK_ACTION_TYPE type); }

    public interface IAction { }

    public interface IExecAction : IAction
    {
        string Path { get; set; }
        string Arguments { get; set; }
    }

    public interface ITaskFolder
    {
        IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl);
        IRegisteredTask GetTask(string path);
        void DeleteTask(string name, int flags);
    }

    public interface IRegisteredTask { string Xml { get; } }

    /// <summary>
    /// The service: the root folder "\" is a folder of task XML files.
    /// </summary>
    public class TaskScheduler : ITaskService, ITaskFolder
    {
        internal static readonly XNamespace Schema = "http://schemas.microsoft.com/windows/2004/02/mit/task";

        private static string Folder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler"); }
        }

        public void Connect(object serverName, object user, object domain, object password)
        {
            Directory.CreateDirectory(Folder);
        }

        public ITaskDefinition NewTask(uint flags)
        {
            return new TaskDefinition();
        }

        public ITaskFolder GetFolder(string path)
        {
            if (path != @"\") throw new FileNotFoundException("The system cannot find the file specified.", path);
            return this;
        }

        public IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl)
        {
            File.WriteAllText(FileOf(path), ((TaskDefinition)definition).ToXml());
            return GetTask(path);
        }

        public IRegisteredTask GetTask(string path)
        {
            return new RegisteredTask { Xml = File.ReadAllText(FileOf(path)) };
        }

        public void DeleteTask(string name, int flags)
        {
            if (!File.Exists(FileOf(name))) throw new FileNotFoundException("The system cannot find the file specified.", name);
            File.Delete(FileOf(name));
        }

        private static string FileOf(string name)
        {
            return Path.Combine(Folder, name.TrimStart('\\') + ".xml");
        }

        private class RegisteredTask : IRegisteredTask
        {
            public string Xml { get; set; }
        }
    }

    /// <summary>
    /// A new task; it serves as its own registration info, settings, principal and collections.
    /// </summary>
    internal class TaskDefinition : ITaskDefinition, IRegistrationInfo, ITaskSettings, IPrincipal, ITriggerCollection, IActionCollection
    {
        private readonly List<Trigger> triggers = new List<Trigger>();
        private readonly List<ExecAction> actions = new List<ExecAction>();

        public IRegistrationInfo RegistrationInfo { get { return this; } }
        public ITaskSettings Settings { get { return this; } }
        public IPrincipal Principal { get { return this; } }
        public ITriggerCollection Triggers { get { return this; } }
        public IActionCollection Actions { get { return this; } }
        public string Author { get; set; }
        public bool Enabled { get; set; } = true;
        public _TASK_COMPATIBILITY Compatibility { get; set; }
        public _TASK_RUNLEVEL RunLevel { get; set; }

        public ITrigger Create(_TASK_TRIGGER_TYPE2 type)
        {
            Trigger trigger = type == _TASK_TRIGGER_TYPE2.TASK_TRIGGER_DAILY ? (Trigger)new DailyTrigger() : new LogonTrigger();
            triggers.Add(trigger);
            return trigger;
        }

        public IAction Create(_TASK_ACTION_TYPE type)
        {
            ExecAction action = new ExecAction();
            actions.Add(action);
            return action;
        }

        internal string ToXml()
        {
            XNamespace ns = TaskScheduler.Schema;
            XElement task = new XElement(ns + "Task", new XAttribute("version", "1." + (int)Compatibility),
                new XElement(ns + "RegistrationInfo", new XElement(ns + "Author", Author)),
                new XElement(ns + "Triggers", triggers.ConvertAll(t => t.ToXml())),
                new XElement(ns + "Principals", new XElement(ns + "Principal", new XAttribute("id", "Author"),
                    new XElement(ns + "RunLevel", RunLevel == _TASK_RUNLEVEL.TASK_RUNLEVEL_HIGHEST ? "HighestAvailable" : "LeastPrivilege"))),
                new XElement(ns + "Settings", new XElement(ns + "Enabled", Enabled ? "true" : "false")),
                new XElement(ns + "Actions", new XAttribute("Context", "Author"), actions.ConvertAll(a => a.ToXml())));
            return new XDeclaration("1.0", "UTF-16", null) + Environment.NewLine + task;
        }
    }

    internal abstract class Trigger : ITrigger
    {
        public string Id { get; set; }
        public string StartBoundary { get; set; }
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// The trigger's element: its id attribute first, then StartBoundary and Enabled, then what
        /// the kind of trigger adds.
        /// </summary>
        internal XElement ToXml(string name, params XElement[] rest)
        {
            XNamespace ns = TaskScheduler.Schema;
            XElement element = new XElement(ns + name);
            if (Id != null) element.Add(new XAttribute("id", Id));
            if (StartBoundary != null) element.Add(new XElement(ns + "StartBoundary", StartBoundary));
            element.Add(new XElement(ns + "Enabled", Enabled ? "true" : "false"), rest);
            return element;
        }

        internal abstract XElement ToXml();
    }

    internal class DailyTrigger : Trigger, IDailyTrigger
    {
        internal override XElement ToXml()
        {
            XNamespace ns = TaskScheduler.Schema;
            return ToXml("CalendarTrigger", new XElement(ns + "ScheduleByDay", new XElement(ns + "DaysInterval", 1)));
        }
    }

    internal class LogonTrigger : Trigger, ILogonTrigger
    {
        public string Delay { get; set; }

        internal override XElement ToXml()
        {
            return ToXml("LogonTrigger", Delay == null ? null : new XElement(TaskScheduler.Schema + "Delay", Delay));
        }
    }

    internal class ExecAction : IExecAction
    {
        public string Path { get; set; }
        public string Arguments { get; set; }

        internal XElement ToXml()
        {
            XNamespace ns = TaskScheduler.Schema;
            return new XElement(ns + "Exec", new XElement(ns + "Command", Path),
                string.IsNullOrEmpty(Arguments) ? null : new XElement(ns + "Arguments", Arguments));
        }
    }
}
