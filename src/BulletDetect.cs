/*
 * Lazily created singleton that decides whether an attacker id may damage a target id. Each id is
 * reduced to a group code by integer division, the code is mapped through a hashtable to an index,
 * and the two indexes select a cell of an 18 by 18 matrix holding 1 for a hit and int.MaxValue for
 * no hit. The tables are built once by initData from the private constructor, before GetInstance
 * first returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BulletDetect
{
        /// <summary>
        /// Sentinel for no hit, used both inside the matrix and as Detect's result on bad input.
        /// </summary>
        private const int F = int.MaxValue;
        //存储敌我矩阵，默认没有定义的都是不会触发的
        //第一行是己方单位，第一列是敌方单位
        private int[,] Bullet_Relate;
        private int[,] BulletRelate;

        HashSet<int> Row_HashSet = new HashSet<int>();
        HashSet<int> Column_HashSet = new HashSet<int>();
        Hashtable Row_Hashtable = new Hashtable();
        Hashtable Column_Hashtable = new Hashtable();
        HashSet<string> s = new HashSet<string>();
        HashSet<string> missile_s = new HashSet<string>();
        Hashtable TagNum = new Hashtable();

        private BulletDetect()
        {
                initData();
        }
        private static BulletDetect instance = null;
        /// <summary>
        /// The first call builds the tables; the check is not synchronised.
        /// </summary>
        public static BulletDetect GetInstance()
        {
                if (instance == null)
                {
                        instance = new BulletDetect();
                }
                return instance;
        }


        //返回1，表示碰撞，返回int.MaxValue 表示不碰撞
        public int Detect(int my_id, int other_id)
        {
                // Valid ids lie in 100000..300000 inclusive; anything outside is logged and
                // treated as no hit.
                if (my_id < 100000 || my_id > 300000 || other_id < 100000 || other_id > 300000)
                {
                        Debug.LogError("error input tag");
                        return F;
                }
                int row;
                if (IDTool.IsSelf(my_id))
                {
                        // Own base ids map by their first two digits, e.g. 105000 / 10000 = 10,
                        // which is index 4; other own ids map by three digits, e.g. 111500 / 1000
                        // = 111, index 0.
                        if (IDTool.IsBase(my_id))
                        {
                                row = (int)Row_Hashtable[my_id / 10000];
                        }
                        else
                        {
                                row = (int)Row_Hashtable[my_id / 1000];
                        }
                }
                else
                {
                        // An id that is not own first tries a four-digit code and falls back to
                        // three digits: 211434 / 100 = 2114 is a key (index 9), while 212345 / 100
                        // = 2123 is not, so 212345 / 1000 = 212 gives index 7.
                        row = my_id / 100;
                        if (Row_Hashtable.ContainsKey(row))
                        {
                                // A code missing from the table makes the Hashtable return null,
                                // and the int cast then throws.
                                row = (int)Row_Hashtable[my_id / 100];
                        }
                        else
                        {
                                row = (int)Row_Hashtable[my_id / 1000];
                        }
                }

                int column;
                if (IDTool.IsSelf(other_id))
                {
                        if (IDTool.IsBase(other_id))
                        {
                                // The target's index is looked up in the same table as the
                                // attacker's, so both axes share one code-to-index mapping.
                                column = (int)Row_Hashtable[other_id / 10000];
                        }
                        else
                        {
                                column = (int)Row_Hashtable[other_id / 1000];
                        }
                }
                else
                {
                        column = other_id / 100;
                        if (Row_Hashtable.ContainsKey(column))
                        {
                                column = (int)Row_Hashtable[other_id / 100];
                        }
                        else
                        {
                                column = (int)Row_Hashtable[other_id / 1000];
                        }
                }
                // Row is the attacker and column the target; e.g. row 0 with column 6 holds 1, so
                // that pair collides.
                return BulletRelate[row, column];

        }

        private void initData()
        {
                // The two arrays are parallel: position i gives the code for matrix row i and
                // column i, and Hashtable.Add throws if a code repeats.
                int[] my_row = new int[] { 111, 112,113,114, 10, 116, 211, 212, 213, 2114, 2124, 2134, 2141, 2151,2161, 2171, 2181, 2191 };
                int[] other_column = new int[] { 111,112,113, 114, 10, 116,211,212,214, 2114, 2124, 2134, 2141, 2151,2161, 2171, 2181, 2191 };

                for (int i = 0; i < my_row.Length; i++)
                {
                        Row_HashSet.Add(my_row[i]);
                        Row_Hashtable.Add(my_row[i], i);
                        Column_HashSet.Add(other_column[i]);
                        Column_Hashtable.Add(other_column[i], i);
                }
                // Each row must hold 18 entries, one per code index, in the same order as the code
                // arrays.
                BulletRelate = new int[,] 
                {
                        /*敌我导弹导弹，敌我导弹，敌我机枪，敌我激光，主塔 敌我shibing，敌我盾兵，敌我*/
                    /*敌我导弹导弹*/     {F,F,F,F,F,F,1,1,1,1,1,1,1,1,1,1,1,1},
                    /*敌我导弹*/ {F,F,F,F,F,F,1,1,1,1,1,1,1,1,1,1,1,1},
                    /*敌我机枪*/ {F,F,F,F,F,F,1,1,1,1,1,1,1,1,1,1,1,1},
                    /*敌我激光*/ {F,F,F,F,F,F,1,1,1,1,1,1,1,1,1,1,1,1},
                    /*敌我主塔*/ {F,F,F,F,F,F,1,1,1,1,1,1,1,1,1,1,1,1},
                    /*敌我士兵*/ {F,F,F,F,F,F,F,F,F,F,F,F,1,1,1,1,1,1},
                    /*敌我盾兵*/ {1,1,1,1,1,F,F,F,F,F,F,F,F,F,F,F,F,F},
                    /*敌我*/     {1,1,1,1,1,F,F,F,F,F,F,F,F,F,F,F,F,F},
                    /*敌我*/     {1,1,1,1,1,F,F,F,F,F,F,F,F,F,F,F,F,F},
                    /*敌我*/     {1,1,1,1,1,F,F,F,F,F,F,F,F,F,F,F,F,F},
                    /*敌我*/     {1,1,1,1,1,F,F,F,F,F,F,F,F,F,F,F,F,F},
                    /*敌我*/     {1,1,1,1,1,F,F,F,F,F,F,F,F,F,F,F,F,F},
                    /*敌我回收塔触手*/     {1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,F,F},
                    /*敌我回收塔主体*/     {1,1,1,F,F,1,F,F,F,F,F,F,F,F,F,F,F,F},
                    /*敌我供给塔*/     {F,F,F,F,1,1,F,F,F,F,F,F,F,F,F,F,F,F},
                    /*敌我猎人塔*/     {1,1,1,1,1,1,F,F,F,F,F,F,F,F,F,F,F,F},
                    /*敌我炸弹塔*/     {1,1,1,1,1,1,F,F,F,F,F,F,F,F,F,F,F,F},
                    /*敌我飞碟*/     {1,1,F,1,1,1,F,F,F,F,F,F,F,F,F,F,F,F}
                };
        }
}
