// Part of the stand-in for the DevExpress WinForms suite: validation rules and their error display.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider {
    /// <summary>Test made by a <see cref="ConditionValidationRule"/>. IsNotBlank: the text is not empty
    /// or white space. None: always passes.</summary>
    public enum ConditionOperator {
        None,
        IsNotBlank
    }

    /// <summary>Severity of a failed rule; both values show the error icon.</summary>
    public enum ErrorType {
        Default,
        Critical
    }

    /// <summary>Manual: only Validate() checks. Auto: an editor is also checked when the user leaves it.</summary>
    public enum ValidationMode {
        Manual,
        Auto
    }

    /// <summary>A rule checked against an editor's text.</summary>
    public class ConditionValidationRule {
        public ConditionOperator ConditionOperator { get; set; }

        public string ErrorText { get; set; }

        public ErrorType ErrorType { get; set; }

        internal bool IsValid(Control control) {
            switch (this.ConditionOperator) {
                case ConditionOperator.IsNotBlank:
                    return !string.IsNullOrWhiteSpace(ValueText(control));
                default:
                    return true;
            }
        }

        private static string ValueText(Control control) {
            var combo = control as ImageComboBoxEdit;
            if (combo != null)
                return combo.EditValue == null ? null : combo.EditValue.ToString();
            return control.Text;
        }
    }

    /// <summary>
    /// Holds one rule per editor. Validate() checks the rules of the visible editors (and of hidden
    /// ones too when ValidateHiddenControls is set; note that nothing is visible before its form is
    /// shown), shows each failing rule's ErrorText with an error icon beside its editor, clears the
    /// icon of editors that pass or are skipped, and returns true only when every checked rule passed.
    /// </summary>
    public class DXValidationProvider : Component, ISupportInitialize {
        private const string DefaultErrorText = "The value is not valid.";
        private readonly List<KeyValuePair<Control, ConditionValidationRule>> _rules =
            new List<KeyValuePair<Control, ConditionValidationRule>>();
        private ErrorProvider _errorProvider;

        public DXValidationProvider() {
        }

        public DXValidationProvider(IContainer container) : this() {
            if (container != null)
                container.Add(this);
        }

        public bool ValidateHiddenControls { get; set; }

        public ValidationMode ValidationMode { get; set; }

        /// <summary>Sets the rule of <paramref name="control"/>; null removes it.</summary>
        public void SetValidationRule(Control control, ConditionValidationRule rule) {
            if (control == null)
                throw new ArgumentNullException("control");
            int index = this.IndexOf(control);
            if (rule == null) {
                if (index >= 0) {
                    _rules.RemoveAt(index);
                    control.Validated -= this.OnControlValidated;
                    this.ShowError(control, null);
                }
                return;
            }
            if (index >= 0) {
                _rules[index] = new KeyValuePair<Control, ConditionValidationRule>(control, rule);
            } else {
                _rules.Add(new KeyValuePair<Control, ConditionValidationRule>(control, rule));
                control.Validated += this.OnControlValidated;
            }
        }

        public bool Validate() {
            bool valid = true;
            foreach (var pair in _rules.ToArray()) {
                if (!this.ValidateHiddenControls && !pair.Key.Visible) {
                    this.ShowError(pair.Key, null);
                    continue;
                }
                if (!this.Check(pair.Key, pair.Value))
                    valid = false;
            }
            return valid;
        }

        /// <summary>Nothing is deferred during initialisation.</summary>
        public void BeginInit() {
        }

        public void EndInit() {
        }

        private int IndexOf(Control control) {
            return _rules.FindIndex(pair => pair.Key == control);
        }

        private bool Check(Control control, ConditionValidationRule rule) {
            bool valid = rule.IsValid(control);
            this.ShowError(control, valid ? null : rule);
            return valid;
        }

        private void OnControlValidated(object sender, EventArgs e) {
            var control = (Control)sender;
            int index = this.IndexOf(control);
            if (this.ValidationMode == ValidationMode.Auto && index >= 0)
                this.Check(control, _rules[index].Value);
        }

        private void ShowError(Control control, ConditionValidationRule failed) {
            if (failed == null) {
                if (_errorProvider != null)
                    _errorProvider.SetError(control, "");
                return;
            }
            if (_errorProvider == null)
                _errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
            _errorProvider.SetError(control, string.IsNullOrEmpty(failed.ErrorText) ? DefaultErrorText : failed.ErrorText);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                foreach (var pair in _rules)
                    pair.Key.Validated -= this.OnControlValidated;
                _rules.Clear();
                if (_errorProvider != null) {
                    _errorProvider.Dispose();
                    _errorProvider = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
