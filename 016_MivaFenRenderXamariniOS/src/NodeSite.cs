/*
 * Pools reusable mask rendering surfaces: a request for a minimum width and height takes the
 * smallest-area surface that fits out of the pool, and surfaces handed back are kept until the
 * pool holds eight.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS {
    internal class NodeSite {
        //缓冲的遮罩绘制表面
        HashSet<IMaskRenderingSurface> versionAvailable;
        //初始化 该方法十分简单，就在构造方法里直接创建了一个HashSet的实例。保存起来。
        internal NodeSite() {
            versionAvailable = new HashSet<IMaskRenderingSurface>();
        }
        //取出满足尺寸要求的最小遮罩表面
        internal IMaskRenderingSurface TestAction(int versionAvailable, int previousCancel) {
            //当缓冲为空时
            if (this.versionAvailable.Count == 0) {
                // An empty pool yields null, the same result as when no pooled surface is large
                // enough.
                return null;
            }
            //设置最小值
            int min = Int32.MaxValue;
            //初始化变量
            IMaskRenderingSurface MinItem = null;
            int eachWidth, eachHeight;
            //遍历缓冲集合
            using (HashSet<IMaskRenderingSurface>.Enumerator eachItem =
                this.versionAvailable.GetEnumerator()) {
                // Example: asking for 100x50 with 120x60 (area 7200) and 200x50 (10000) pooled
                // picks 120x60; on equal areas the first one enumerated stays chosen.
                while (eachItem.MoveNext()) {
                    IMaskRenderingSurface value = eachItem.Current;
                    eachWidth = value.MaskBounds.Width;
                    eachHeight = value.MaskBounds.Height;
                    //判断，当 宽度>=所需宽度,高度>=所需高度 当前项宽度*当前项高度<最小值时成立
                    if (eachWidth >= versionAvailable && eachHeight >= previousCancel &&
                        eachWidth * eachHeight < min) {
                        //待操作项替换为当前项
                        MinItem = value;
                        //当前项宽度*当前项高度 赋值给 最小值
                        min = eachWidth * eachHeight;
                    }
                }
            }
            //当 待操作 存在
            if (MinItem != null) {
                //删除该 待操作
                this.versionAvailable.Remove(MinItem);
            }
            // The returned surface has left the pool, so it cannot be handed out again until it is
            // given back.
            return MinItem;
        }
        //将遮罩表面放回缓冲
        internal void EnableDialog(IMaskRenderingSurface versionAvailable) {
            //当 缓冲个数 < 8 时
            if (this.versionAvailable.Count < 8) {
                // Adding a surface already in the set changes nothing, and when the pool is full
                // the surface is not kept.
                this.versionAvailable.Add(versionAvailable);
            }
        }
    }
}
