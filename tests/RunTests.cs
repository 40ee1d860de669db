using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class RunTests
    {
        private readonly ITestOutputHelper o;
        public RunTests(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Explore()
        {
            Play.Start();
            string all = Play.Lines("load GameSceneLoading;run 0.6");
            Transform p = GameObject.Find("Player").transform;
            ControllerSkills s = p.GetComponent<ControllerSkills>();
            Transform cam = GameObject.Find("Main Camera").transform;
            for (int i = 0; i < 100; i++)
            {
                all += Play.Lines("run 0.2");
                o.WriteLine($"{i*0.2+0.2:0.0} p={p.position.x:0.00},{p.position.y:0.00} cam={cam.position.y:0.00} sk={s.currentskillname} pr={s.currentBuffePriority} eat={s.eatCandySum} ready={GameObject.Find("ReadySprite(Clone)")!=null} go={GameObject.Find("GoSprite(Clone)")!=null} dead={p.GetComponent<Player>().isdead} panel={GameObject.Find("ResurrectionPanel")!=null} lc={GameObject.Find("LeftSkill_1").collider.enabled}");
                if (GameObject.Find("ResurrectionPanel") != null) break;
            }
            o.WriteLine(all.Contains("[error]") ? all : "noerr");
        }
    }
}
