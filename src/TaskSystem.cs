/*
 * Singleton that sets up the task chains on first init: it registers a creator for each listed
 * trigger class under its class name, then lets the other, cook and food steps build their
 * triggers, and forwards status and claim calls to the matching chain.
 */
using UnityEngine;
using Ixberex;
using System;
using System.Reflection;

namespace SydaTia.Game
{
    public class TaskSystem : TSingleton<TaskSystem>
    {
        private TaskOtherStep taskOtherStep;
        private TaskCookStep taskCookStep;
        private TaskFoodStep taskFoodStep;
        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            Init();
        }

        ///<summary>
        ///反射机制注册任务Trigger
        ///</summary>
        private void Init()
        {
            taskOtherStep = new TaskOtherStep();
            taskCookStep = new TaskCookStep();
            taskFoodStep = new TaskFoodStep();

            // Registration has to come before the step Init calls below, since Create returns null
            // for names not yet registered and those rows would be dropped.
            this.CreateTaskTrigger(typeof(RoomUnlock));
            this.CreateTaskTrigger(typeof(RoomUpgrade));

            this.CreateTaskTrigger(typeof(GuestUpgrade));

            this.CreateTaskTrigger(typeof(CashierUnlock));
            this.CreateTaskTrigger(typeof(CashierUpgrade));

            this.CreateTaskTrigger(typeof(Reborn));
            this.CreateTaskTrigger(typeof(FoodLevel));
            this.CreateTaskTrigger(typeof(CookEquip));
            this.CreateTaskTrigger(typeof(CookStar));
            this.CreateTaskTrigger(typeof(End));

            taskOtherStep.Init();
            taskCookStep.Init();
            taskFoodStep.Init();
        }
        private void CreateTaskTrigger(Type type)
        {
            Type[] args = new Type[] { };
            // Only a public parameterless constructor is found; a type without one is skipped
            // without a log.
            ConstructorInfo contructor = type.GetConstructor(args);
            if (contructor == null)
            {
                return;
            }
            // The key is the bare class name, e.g. "CashierUnlock", so table taskType values must
            // match it; a type not implementing ITaskTrigger makes the creator return null.
            TSingleton<TaskFactory>.S.RegisterCreator(type.Name, () => {
                return contructor.Invoke(null) as ITaskTrigger;
            });
        }

        public bool GetTaskOtherReason(bool bClick)
        {
            return taskOtherStep.GetCurrentTaskReason(bClick);
        }

        public bool GetTaskCookReason(bool bClick)
       {
            return taskCookStep.GetCurrentTaskReason(bClick);
        }

        public bool GetTaskFoodReason(bool bClick)
        {
            return taskFoodStep.GetCurrentTaskReason(bClick);
        }
    }
}
