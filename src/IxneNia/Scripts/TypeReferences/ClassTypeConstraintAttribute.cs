/*
 * Base property attribute that holds a class grouping and an abstract-allowed flag; subclasses
 * decide which types pass by overriding IsConstraintSatisfied, which here rejects every type.
 */
using System;
using _IxneNia.Scripts.TypeReferences;
using UnityEngine;

namespace IxneNia.Scripts.TypeReferences
{
    public abstract class ClassTypeConstraintAttribute : PropertyAttribute
    {
        #region Properties

        private ClassGrouping _grouping;

        public ClassGrouping Grouping
        {
            get => _grouping;
            set => _grouping = value;
        }

        private bool _allowAbstract;

        public bool AllowAbstract
        {
            get => _allowAbstract;
            set => _allowAbstract = value;
        }

        #endregion

        #region Methods

        public virtual bool IsConstraintSatisfied(Type type)
        {
            return false;
        }

        #endregion

    }
}
