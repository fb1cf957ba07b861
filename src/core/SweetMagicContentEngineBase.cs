/*
 * Reflection and type-matching helpers shared by the content engine. getValue resolves a member by
 * walking its parentInfo chain up to the data object, then reads public properties by name on the
 * way back down. checkType and checkPropertyType gate each step, so a type mismatch raises
 * SweetMagicException instead of returning a wrong value. The getArray helpers inspect the
 * declared type held in an SWVariant to tell a generic List from an array and to read one element.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;
using EvroLin.SweetMagic.template;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.amazon.data;



namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// SWEET Magicエンジン基本機能クラス
    /// </summary>
    public class SweetMagicContentEngineBase
    {
        #region SWEET Magicエンジン基本
        #region データ取得
        /// <summary>
        /// 取得した情報の総件数を取得
        /// </summary>
        /// <param name="searchResult">取得情報</param>
        /// <returns>情報件数</returns>
        internal int getResultDataCount(SweetMagicSearchResult searchResult)
        {
            // Query types other than the three listed return -1.
            int resultDataCount = -1;

            switch (searchResult.queryType)
            {
                case SweetMagicQueryType.amazon:
                    // Only the result member that matches queryType is read, so that member must
                    // be non-null.
                    resultDataCount = (searchResult.amazonSearchResult).resultList.Count;
                    break;
                case SweetMagicQueryType.rakuten:
                    resultDataCount = (searchResult.rakutenSearchResult).items.Count;
                    break;
                case SweetMagicQueryType.rakuten_books:
                    resultDataCount = (searchResult.booksSearchResult).items.Count;
                    break;
            }

            return resultDataCount;
        }

        /// <summary>
        /// データオブジェクトから指定したメンバの値を取得
        /// </summary>
        /// <param name="memberInfo">SMCメンバ情報</param>
        /// <param name="objData">データオブジェクト</param>
        /// <returns>特定メンバの値</returns>
        internal object getValue(SweetMagicMemberInfo memberInfo, object objData)
        {
            //親情報がない場合は渡されたデータそのものをリターン
            if (memberInfo.parentInfo == null)
            {
                // This is the base of the recursion: a member with no parent stands for the data
                // object itself, and its dataType must match the object's type.
                if (this.checkType(memberInfo, objData) == false)
                {
                    throw new SweetMagicException("Invalid data type.");
                }

                return objData;
            }

            // For a chain root -> items, the call getValue(items, obj) first returns obj from the
            // root, checks it against the root's type, and then reads the public property named
            // "items" from it.
            object parent = this.getValue(memberInfo.parentInfo, objData);
            if (this.checkType(memberInfo.parentInfo, parent) == false)
            {
                throw new SweetMagicException("Invalid data type.");
            }

            // GetProperty returns null when there is no public property with that name;
            // checkPropertyType then dereferences it and throws NullReferenceException instead of
            // SweetMagicException.
            PropertyInfo propInfo = parent.GetType().GetProperty(memberInfo.name);

            if (this.checkPropertyType(memberInfo, propInfo) == false)
            {
                throw new SweetMagicException("Invalid data type.");
            }

            object retValue = propInfo.GetValue(parent);

            return retValue;
        }

        /// <summary>
        /// プロパティ名からデータオブジェクトの値を取得
        /// </summary>
        /// <param name="memberInfo">SMCメンバ情報</param>
        /// <param name="objData">データオブジェクト</param>
        /// <returns>データオブジェクトの値</returns>
        internal object getPropertyValue(SweetMagicMemberInfo memberInfo, object objData)
        {
            //親情報がない場合はエラー
            if (memberInfo.parentInfo == null)
            {
                // Unlike getValue, this does not walk the chain. objData must already be the
                // parent's value, so a member without a parent has nothing to read from.
                throw new SweetMagicException("Invalid data type.");
            }

            if (this.checkType(memberInfo.parentInfo, objData) == false)
            {
                throw new SweetMagicException("Invalid data type.");
            }

            PropertyInfo propInfo = objData.GetType().GetProperty(memberInfo.name);

            if (this.checkPropertyType(memberInfo, propInfo) == false)
            {
                throw new SweetMagicException("Invalid data type.");
            }

            object retValue = propInfo.GetValue(objData);

            return retValue;
        }
        #endregion

        #region 型チェック
        /// <summary>
        /// SMCメンバ情報とデータオブジェクトの型を比較し、適合性を検査する
        /// </summary>
        /// <param name="memberInfo">SMCメンバ情報</param>
        /// <param name="objData">データオブジェクト</param>
        /// <returns>適合性チェック結果（true:適合 false:不適合）</returns>
        internal Boolean checkType(SweetMagicMemberInfo memberInfo, object objData)
        {
            Boolean checkResult = false;

            // Any type whose full name contains this text counts as a List, for example List`1 of
            // any element type.
            if (objData.GetType().FullName.IndexOf("System.Collections.Generic.List") != -1)
            {
                //List型の場合、配列かチェックし、List型の型を取得し、判定する
                if (memberInfo.isArray == true)
                {
                    // For a List value, the member's dataType is compared with the element type.
                    // For example, a List<string> matches a member with isArray set and dataType
                    // string.
                    Type[] typeList = objData.GetType().GetGenericArguments();
                    Type genericType = typeList[0];
                    if (memberInfo.dataType == genericType)
                    {
                        checkResult = true;
                    }
                }
            }
            else if (objData.GetType().IsArray)
            {
                if (memberInfo.isArray == true)
                {
                    Type elementType = objData.GetType().GetElementType();
                    if (memberInfo.dataType == elementType)
                    {
                        checkResult = true;
                    }
                }
            }
            else
            {
                // Non-collection values need exact type equality, so a subclass instance fails. A
                // member with isArray set also fails here.
                if (memberInfo.dataType == objData.GetType())
                {
                    checkResult = true;
                }
            }

            return checkResult;
        }

        /// <summary>
        /// SMCメンバ情報とデータオブジェクトの型を比較し、適合性を検査する
        /// </summary>
        /// <param name="memberInfo">SMCメンバ情報</param>
        /// <param name="propInfo">プロパティ情報</param>
        /// <returns>適合性チェック結果（true:適合 false:不適合）</returns>
        internal Boolean checkPropertyType(SweetMagicMemberInfo memberInfo, PropertyInfo propInfo)
        {
            Boolean checkResult = false;

            if (propInfo.PropertyType.FullName.IndexOf("System.Collections.Generic.List") != -1)
            {
                //List型の場合、配列かチェックし、List型の型を取得し、判定する
                if (memberInfo.isArray == true)
                {
                    Type[] typeList = propInfo.PropertyType.GetGenericArguments();
                    Type genericType = typeList[0];

                    // In this branch, the member's dataType must itself be a generic type whose
                    // first argument matches. A non-generic dataType leaves typeList empty, and
                    // indexing it throws IndexOutOfRangeException.
                    typeList = memberInfo.dataType.GetGenericArguments();
                    if (typeList[0] == genericType)
                    {
                        checkResult = true;
                    }
                }
            }
            else if (propInfo.PropertyType.IsArray)
            {
                if (memberInfo.isArray == true)
                {
                    // For array properties, by contrast, dataType is compared directly with the
                    // element type.
                    Type elementType = propInfo.PropertyType.GetElementType();
                    if (memberInfo.dataType == elementType)
                    {
                        checkResult = true;
                    }
                }
            }
            else
            {
                if (memberInfo.dataType == propInfo.PropertyType)
                {
                    checkResult = true;
                }
            }

            return checkResult;
        }

        /// <summary>
        /// オブジェクトの配列モードを取得
        /// </summary>
        /// <param name="value">オブジェクト</param>
        /// <returns>配列データか</returns>
        internal SWTArrayMode getArrayMode(SWVariant value)
        {
            // The mode comes from the SWVariant's stored type, not from the runtime type of its
            // value.
            SWTArrayMode mode = SWTArrayMode.notarray;

            //変数がNull
            if (value == null)
            {
                return SWTArrayMode.notarray;
            }

            Type valueType = value.type;
            if (valueType.FullName.IndexOf("System.Collections.Generic.List") != -1)
            {
                //List型の場合、配列かチェックし、List型の型を取得し、判定する
                mode = SWTArrayMode.list;
            }
            else if (valueType.IsArray)
            {
                mode = SWTArrayMode.array;
            }

            return mode;
        }

        /// <summary>
        /// 配列データから配列要素の型を取得する
        /// </summary>
        /// <param name="value">オブジェクト</param>
        /// <returns>配列データ要素の型</returns>
        internal Type getArrayBaseType(SWVariant value)
        {
            Type refType = null;

            // Non-collection types give null, and a null value throws NullReferenceException.
            Type arrayType = value.type;
            if (arrayType.FullName.IndexOf("System.Collections.Generic.List") != -1)
            {
                //List型の場合、配列かチェックし、List型の型を取得し、判定する
                //配列データであれば、Type[]が返却される
                Type[] typeList = arrayType.GetGenericArguments();
                // A List has one generic argument, so index 0 is its element type.
                refType = typeList[0];
            }
            else if (arrayType.IsArray)
            {
                refType = arrayType.GetElementType();
            }

            return refType;
        }

        /// <summary>
        /// 配列データから指定した要素の値を取得する
        /// </summary>
        /// <param name="arrayData">配列データ</param>
        /// <param name="index">インデックス</param>
        /// <returns>配列データ要素の値</returns>
        internal SWVariant getArrayElementValue(SWVariant arrayData, int index)
        {

            SWVariant retValue = null;
            object ret = null;

            // The stored type decides which branch runs, so it must describe the object held in
            // value for the casts below to succeed.
            Type refType = arrayData.type;
            if (refType.FullName.IndexOf("System.Collections.Generic.List") != -1)
            {
                //List型の場合、配列かチェックし、List型の型を取得し、判定する
                //配列データであれば、Type[]が返却される
                System.Collections.IList arrayList = (System.Collections.IList)arrayData.value;
                // Only the upper bound is checked here. The IList indexer does the rest.
                if (index >= arrayList.Count)
                {
                    throw new IndexOutOfRangeException("インデックスの値が配列の範囲を超えています。（値：" + index + "）");
                }

                ret = arrayList[index];

            }
            else if (refType.IsArray)
            {
                Array array = (Array)arrayData.value;
                if (index >= array.Length)
                {
                    throw new IndexOutOfRangeException("インデックスの値が配列の範囲を超えています。（値：" + index + "）");
                }
                // The enumerator walks every element in storage order. For index 2 it calls
                // MoveNext three times and stops when i reaches 2, so Current is element 2. This
                // also works for multi-dimensional arrays, because Length counts all elements.
                System.Collections.IEnumerator arrayEnu = array.GetEnumerator();
                for (int i = 0; arrayEnu.MoveNext() && (i < index); i++) ;

                ret = arrayEnu.Current;
            }
            else
            {
                throw new SweetMagicException("配列データ以外にインデックスの指定はできません。");
            }

            // A null element is wrapped with type object. Otherwise the element's runtime type is
            // used rather than the declared element type.
            if (ret == null)
            {
                retValue = new SWVariant(null, typeof(object));
            }
            else
            {
                retValue = new SWVariant(ret, ret.GetType());
            }

            return retValue;
        }
        #endregion

        #endregion


    }
}
