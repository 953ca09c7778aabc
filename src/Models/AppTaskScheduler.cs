/*
 * Registers, looks up, deletes and reads back Windows Task Scheduler tasks that relaunch the
 * running executable, through the Task Scheduler COM API. Each method that talks to the service
 * creates its own service object, connects to the local machine as the current user and works in
 * the root folder, so no state is shared between calls. CreateTask adds a delayed logon trigger
 * with caller-given arguments, while ScheduleDailyTask adds a daily trigger under one fixed task
 * name. ReadSchedule fetches a task's XML and hands it to GetTriggerData, which turns a calendar
 * or time trigger into a SchTriggerData. Most failures go to debug output and come back as false
 * or null, but the three lookup methods connect before their try block, so a failed connection
 * there propagates.
 */
using System;
using System.Xml;
using System.Reflection;
using System.IO;
using TaskScheduler;
using System.Diagnostics;
using System.Globalization;

namespace QuickPresent.Models
{
    class AppTaskScheduler
    {
        /// <summary>
        /// Builds an enabled task that runs this program with args four minutes after a user logs
        /// on, at the highest run level, and registers it in the root folder under AppName; returns
        /// true once registration succeeds and false after any exception.
        /// </summary>
        internal bool CreateTask(String AppName, String args)
        {
            ITaskService _service = null;
            TaskScheduler.ITaskDefinition _taskDefinition = null;
            try
            {
                _service = new TaskScheduler.TaskScheduler();
                // Missing values for server, user, domain and password connect to the local
                // machine as the calling user.
                _service.Connect(Type.Missing,
                                    Type.Missing,
                                    Type.Missing,
                                    Type.Missing);

                // The definition exists only in memory until RegisterTaskDefinition at the end of
                // the try block stores it.
                _taskDefinition = _service.NewTask(0);
                _taskDefinition.Settings.Enabled = true;
                _taskDefinition.RegistrationInfo.Author = Environment.UserDomainName + "\\" + Environment.UserName;
                _taskDefinition.Settings.Compatibility = _TASK_COMPATIBILITY.TASK_COMPATIBILITY_V2_1;
                // The highest run level lets the launched program run elevated where the account
                // allows it.
                _taskDefinition.Principal.RunLevel = _TASK_RUNLEVEL.TASK_RUNLEVEL_HIGHEST;

                // Logon Trigger
                ITriggerCollection _triggers = _taskDefinition.Triggers;

                ILogonTrigger _logon = (ILogonTrigger)_triggers.Create(_TASK_TRIGGER_TYPE2.TASK_TRIGGER_LOGON);
                _logon.Enabled = true;
                // The delay is an ISO 8601 duration: PT4M makes the action start four minutes
                // after logon.
                _logon.Delay = "PT4M";


                IActionCollection _actions = _taskDefinition.Actions;
                _TASK_ACTION_TYPE _taskType = _TASK_ACTION_TYPE.TASK_ACTION_EXEC;
                IAction _action = _actions.Create(_taskType);
                IExecAction _execAction = _action as IExecAction;
                _execAction.Arguments = args;
                // Path is the entry assembly's file, so the task relaunches whatever executable
                // started this process.
                _execAction.Path = Assembly.GetEntryAssembly().Location;

                ITaskFolder _taskFolder = _service.GetFolder(@"\");
                // CREATE_OR_UPDATE replaces a task already registered under AppName instead of
                // failing, so calling this again just rewrites the same task.
                _taskFolder.RegisterTaskDefinition(AppName, _taskDefinition, (int)_TASK_CREATION.TASK_CREATE_OR_UPDATE, null, null, _TASK_LOGON_TYPE.TASK_LOGON_NONE, null);
            }
            catch (UnauthorizedAccessException ex)
            {
                // Both handlers log the message and report failure; the first only separates
                // permission errors from the rest.
                Debug.WriteLine(ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if a task exists in the windows task scheduler
        /// </summary>
        /// <param name="taskName">String a Task name to check</param>
        /// <returns>bool</returns>
        internal bool CheckIfTaskExists(String taskName)
        {
            ITaskService _service = new TaskScheduler.TaskScheduler();
            // Connect runs outside the try, so a failure to reach the service throws to the caller
            // instead of returning false.
            _service.Connect(Type.Missing,
                                Type.Missing,
                                Type.Missing,
                                Type.Missing);
            try
            {
                ITaskFolder _taskFolder = _service.GetFolder(@"\");
                // Only whether the lookup succeeds matters; GetTask throws when no task has that
                // name, which lands in one of the catches and yields false.
                _taskFolder.GetTask(taskName);
                return true;
            }
            catch (FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                Debug.WriteLine(ex.Message);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Deletes a Task from the Windows Task Scheduler for current user
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        internal bool DeleteTask(String task)
        {
            ITaskService _service = new TaskScheduler.TaskScheduler();
            _service.Connect(Type.Missing,
                                Type.Missing,
                                Type.Missing,
                                Type.Missing);
            try
            {
                ITaskFolder _taskFolder = _service.GetFolder(@"\");
                // The second argument is a reserved flag passed as 0. A missing task or any other
                // failure gives false; the FileNotFoundException branch returns directly while the
                // others fall through to the same result.
                _taskFolder.DeleteTask(task, 0);
                return true;
            }
            catch (FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
            catch (UnauthorizedAccessException ex)
            {
                Debug.WriteLine(ex.Message);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Reads Task Properties from a Task of the Windows Task Scheduler
        /// </summary>
        /// <param name="taskName">String a Task Name</param>
        /// <returns></returns>
        internal SchTriggerData ReadSchedule(String taskName)
        {
            ITaskService _service = new TaskScheduler.TaskScheduler();
            _service.Connect(Type.Missing,
                              Type.Missing,
                              Type.Missing,
                              Type.Missing);
            try
            {
                ITaskFolder _taskFolder = _service.GetFolder(@"\");
                IRegisteredTask _registeredTask = _taskFolder.GetTask(taskName);
                // GetTriggerData returns null for trigger kinds it does not read, and any
                // exception it raises is caught below, so the caller sees null in both cases.
                return GetTriggerData(_registeredTask.Xml);
            }
            catch (FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                Debug.WriteLine(ex.Message);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Reads the first CalendarTrigger, or failing that the first TimeTrigger, from task XML; a
        /// task with only a logon trigger, like the one CreateTask registers, yields null.
        /// </summary>
        private SchTriggerData GetTriggerData(String xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // LastChild is taken as the root, so a leading XML declaration does not get in the
            // way.
            XmlNode taskNode = doc.LastChild;
            if (taskNode != null)
            {
                SchTriggerData data = new SchTriggerData();
                // The string indexer matches a child element by name; the task elements carry a
                // default namespace without a prefix, so plain names match.
                XmlElement TriggersElement = taskNode["Triggers"];
                if (TriggersElement != null)
                {
                    if (TriggersElement["CalendarTrigger"] != null)
                    {
                        XmlElement TriggerElement = TriggersElement["CalendarTrigger"];
                        // The id is cut from raw markup: InnerXml starts with the first trigger
                        // serialized as <CalendarTrigger id="Daily1" xmlns=..., so
                        // IndexOf("xmlns") - 2 drops the closing quote and space, leaving
                        // <CalendarTrigger id="Daily1, and the Replace below strips the prefix to
                        // give Daily1. If no xmlns appears, IndexOf returns -1, Substring throws
                        // and ReadSchedule's catch turns that into null.
                        var str = TriggersElement.InnerXml.Substring(0, TriggersElement.InnerXml.IndexOf("xmlns") - 2);
                        data.TriggerID = str.Replace("<CalendarTrigger id=\"", "");

                        XmlElement StartElm = TriggerElement["StartBoundary"];
                        if (StartElm != null)
                        {
                            data.TriggerDateTime = StartElm.InnerText;
                            XmlElement ScheduleByDay = TriggerElement["ScheduleByDay"];
                            if (ScheduleByDay != null)
                            {
                                // InnerText flattens the schedule's children, so a DaysInterval of
                                // 1 stores "1"; TriggerType stays null for weekly schedules.
                                data.TriggerType = ScheduleByDay.InnerText;
                                return data;
                            }
                            else
                            {
                                XmlElement ScheduleByWeek = TriggerElement["ScheduleByWeek"];
                                if (ScheduleByWeek != null)
                                {
                                    XmlElement DaysOfWeekElement = ScheduleByWeek["DaysOfWeek"];
                                    if (DaysOfWeekElement != null)
                                    {
                                        // Days runs from Sunday at 0 to Saturday at 6; each day
                                        // present under DaysOfWeek is set to 1 and absent days
                                        // keep the default 0. Example: Monday and Friday elements
                                        // give {0,1,0,0,0,1,0}.
                                        XmlElement SunElm = DaysOfWeekElement["Sunday"];
                                        if (SunElm != null)
                                        {
                                            data.Days[0] = 1;
                                        }
                                        XmlElement MonElm = DaysOfWeekElement["Monday"];
                                        if (MonElm != null)
                                        {
                                            data.Days[1] = 1;
                                        }
                                        XmlElement TueElm = DaysOfWeekElement["Tuesday"];
                                        if (TueElm != null)
                                        {
                                            data.Days[2] = 1;
                                        }
                                        XmlElement WedElm = DaysOfWeekElement["Wednesday"];
                                        if (WedElm != null)
                                        {
                                            data.Days[3] = 1;
                                        }
                                        XmlElement ThuElm = DaysOfWeekElement["Thursday"];
                                        if (ThuElm != null)
                                        {
                                            data.Days[4] = 1;
                                        }
                                        XmlElement FriElm = DaysOfWeekElement["Friday"];
                                        if (FriElm != null)
                                        {
                                            data.Days[5] = 1;
                                        }
                                        XmlElement SatElm = DaysOfWeekElement["Saturday"];
                                        if (SatElm != null)
                                        {
                                            data.Days[6] = 1;
                                        }
                                    }
                                    // Returned even when DaysOfWeek is absent, leaving all seven
                                    // flags at 0.
                                    return data;
                                }
                            }
                        }
                    }
                    else if (TriggersElement["TimeTrigger"] != null)
                    {
                        XmlElement TriggerElement = TriggersElement["TimeTrigger"];
                        // Same markup cut as for calendar triggers, keyed to the TimeTrigger tag.
                        var str = TriggersElement.InnerXml.Substring(0, TriggersElement.InnerXml.IndexOf("xmlns") - 2);
                        data.TriggerID = str.Replace("<TimeTrigger id=\"", "");

                        XmlElement StartElm = TriggerElement["StartBoundary"];
                        if (StartElm != null)
                        {
                            data.TriggerDateTime = StartElm.InnerText;
                            // Only the id and start are kept here; TriggerType and Days stay
                            // unset.
                            return data;
                        }
                    }
                }
            }
            // Reached when a calendar trigger lacks StartBoundary or any schedule element, when a
            // time trigger lacks StartBoundary, or when neither trigger kind is present.
            return null;
        }

        /// <summary>
        /// Schedules a Daily Trigger with the Windows Task Scheduler
        /// </summary>
        /// <param name="TriggerName">String a name for the trigger</param>
        /// <param name="dateTime">DateTime when to start the trigger</param>
        /// <returns></returns>
        internal bool ScheduleDailyTask(String TriggerName, DateTime dateTime)
        {
            ITaskService _service = null;
            ITaskDefinition _taskDefinition = null;
            try
            {
                _service = new TaskScheduler.TaskScheduler();
                _service.Connect(Type.Missing,
                                    Type.Missing,
                                    Type.Missing,
                                    Type.Missing);

                _taskDefinition = _service.NewTask(0);
                _taskDefinition.Settings.Enabled = true;
                _taskDefinition.RegistrationInfo.Author = Environment.UserDomainName + "\\" + Environment.UserName;
                _taskDefinition.Settings.Compatibility = _TASK_COMPATIBILITY.TASK_COMPATIBILITY_V2_1;
                _taskDefinition.Principal.RunLevel = _TASK_RUNLEVEL.TASK_RUNLEVEL_HIGHEST;

                // Daily Trigger
                IDailyTrigger _daily = (IDailyTrigger)_taskDefinition.Triggers.Create(_TASK_TRIGGER_TYPE2.TASK_TRIGGER_DAILY);
                // TriggerName becomes the trigger's id attribute, which GetTriggerData later reads
                // back into TriggerID.
                _daily.Id = TriggerName;
                // Local time with no offset, so the trigger fires at that wall-clock time in
                // whatever zone the machine is in; invariant, so ':' and the year stay ISO 8601.
                _daily.StartBoundary = dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                
                IActionCollection _actions = _taskDefinition.Actions;
                _TASK_ACTION_TYPE _taskType = _TASK_ACTION_TYPE.TASK_ACTION_EXEC;
                IAction _action = _actions.Create(_taskType);
                IExecAction _execAction = _action as IExecAction;
                _execAction.Path = Assembly.GetEntryAssembly().Location;
                // Each daily firing relaunches the entry assembly with /autoupdate.
                _execAction.Arguments = "/autoupdate";

                ITaskFolder _taskFolder = _service.GetFolder(@"\");
                // The task name is fixed rather than TriggerName, so each call replaces the one
                // update task through CREATE_OR_UPDATE instead of adding another.
                _taskFolder.RegisterTaskDefinition("QuickPresent_autoupdate", _taskDefinition, (int)_TASK_CREATION.TASK_CREATE_OR_UPDATE, null, null, _TASK_LOGON_TYPE.TASK_LOGON_NONE, null);
            }
            catch (UnauthorizedAccessException ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
            return true;
        }
    }
}
