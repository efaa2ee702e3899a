/*
 * Provides frame-stepped timers that the game loop drives through two static registries. Game
 * storyboards advance by BattleController.async_ms in FullUpdate, and UI storyboards advance by
 * BattleController.ms in FullUIUpdate. Each Update counts the remaining time down, fires
 * frameHandler with the current frame index when the time runs out, raises Completed once at
 * completedFrame, and then stops or restarts at totalFrames. A new storyboard is inactive until
 * Start or ReAdd is called. Remove, ReAdd and ReInit touch only the game registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace IxdaBex.Helper {
    public class MyStoryboard {
        static List<MyStoryboard> myStoryBoards = new List<MyStoryboard>();
        static List<MyStoryboard> myUIStoryBoards = new List<MyStoryboard>();
        public delegate void FrameHandler(int frame);
        public delegate void CompleteHandler();
        public event FrameHandler frameHandler;
        public event CompleteHandler Completed;
        public event CompleteHandler Stopped;
        int frame, completedFrame, totalFrames;
        bool calledCompleted;
        double time, timePerFrame;
        bool isActive, repeat;

        /// <summary>
        /// Registering in a static list keeps this instance alive and updated until it is removed
        /// from that list; Remove and ReInit never clear the UI list.
        /// </summary>
        public MyStoryboard(int totalFrames, int completedFrame, double time, bool repeat, bool UINeeded = false) {
            this.totalFrames = totalFrames;
            this.completedFrame = completedFrame;
            setTotalTime(time);
            this.repeat = repeat;
            if (UINeeded) {
                myUIStoryBoards.Add(this);
            } else {
                myStoryBoards.Add(this);
            }
        }

        /// <summary>
        /// The total time is split evenly across frames: for example, 1000 ms over 10 frames gives
        /// 100 ms per frame. With totalFrames 0 and a positive time, the double division gives
        /// infinity, so no frame ever fires.
        /// </summary>
        public void setTotalTime(double time) {
            timePerFrame = time / totalFrames;
        }
        public double getTotalTime() {
            return timePerFrame * totalFrames;
        }

        /// <summary>
        /// Seeding time with one full interval means frame 0 fires only after timePerFrame has
        /// elapsed. Resetting calledCompleted lets Completed fire again on this run.
        /// </summary>
        public void Start() {
            frame = 0;
            time = timePerFrame;
            isActive = true;
            calledCompleted = false;
        }
        /// <summary>
        /// Stopped is raised only here; reaching totalFrames without repeat ends silently.
        /// </summary>
        public void Stop() {
            isActive = false;
            if (Stopped != null) {
                Stopped();
            }
        }

        /// <summary>
        /// At most one frame fires per call, because any time below zero is dropped when time is
        /// reset. With 100 ms per frame and 30 ms ticks, frame 0 fires on the fourth tick (100 −
        /// 120 = −20).
        /// </summary>
        private void Update(double ms) {
            if (isActive) {
                time -= ms;
                if (time <= 0) {
                    if (frameHandler != null) {
                        frameHandler(frame);
                    }
                    time = timePerFrame;
                    frame++;
                    // Completed fires once per run, on the first frame at which the count reaches
                    // completedFrame. A completedFrame above totalFrames means Completed never
                    // fires.
                    if (!calledCompleted && frame >= completedFrame) {
                        calledCompleted = true;
                        if (Completed != null) {
                            Completed();
                        }
                    }
                    if (frame >= totalFrames) {
                        isActive = false;
                        // Start resets frame and calledCompleted, so a repeating storyboard raises
                        // Completed again on every loop.
                        if (repeat) {
                            Start();
                        }
                    }
                }
            }
        }

        public void Remove() {
            myStoryBoards.Remove(this);
        }




        /// <summary>
        /// This always restarts from frame 0, even when the storyboard is already registered, and
        /// it always uses the game registry.
        /// </summary>
        public void ReAdd() {
            if (!myStoryBoards.Contains(this)) {
                myStoryBoards.Add(this);
            }
            Start();
        }


        public static void FullUpdate() {
            // Iterating over a snapshot lets frame or completion handlers add or remove
            // storyboards during the loop.
            foreach (var m in myStoryBoards.ToArray()) {
                m.Update(BattleController.async_ms);
            }
        }

        public static void FullUIUpdate() {
            foreach (var m in myUIStoryBoards.ToArray()) {
                m.Update(BattleController.ms);
            }
        }

        public static void ReInit() {
            myStoryBoards.Clear();
        }
    }
}
