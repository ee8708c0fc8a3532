TRUNCATE tbl_client_master; TRUNCATE tbl_meter_master; TRUNCATE tbl_online_vouchers; TRUNCATE tbl_report_master;
TRUNCATE tbl_account_ledger; TRUNCATE tbl_vat_invoices; TRUNCATE tbl_employee_master; TRUNCATE tbl_mail_master;

INSERT INTO tbl_employee_master (tem_userid, tem_password, tem_name) VALUES ('ayanda', 'secret', 'Ayanda Dlamini');

INSERT INTO tbl_client_master (tcm_controlid, tcm_compname, tcm_contactperson, tcm_email, tcm_mobile, tcm_address, tcm_accountnumber) VALUES
  ('C001', 'Acme Flats', 'Thandi Mokoena', 'thandi@acme.test', '0821234567', '12 Long Street, Cape Town', '62001234'),
  ('C002', 'Baobab Rentals', 'Pieter Naidoo', '', '0837654321', '4 Main Road, Durban', '62005678'),
  ('C003', 'Cedar Court', 'Lerato Khumalo', 'lerato@cedar.test', '', '9 Oak Avenue, Pretoria', '62009999'),
  ('C004', 'Dune Lofts', 'Sipho Zulu', '', '0845550000', '3 Beach Road, Gqeberha', '62004444');

INSERT INTO tbl_meter_master (tmr_meter_number, tmr_controlid) VALUES
  ('10000000001', 'C001'), ('10000000002', 'C001'), ('20000000001', 'C002'), ('30000000001', 'C003'), ('40000000001', 'C004');

INSERT INTO tbl_report_master (trm_id, trm_report_id, createdby, trm_status, createdon) VALUES
  (1, '2026-OCT', 'ayanda', 1, '2026-10-31 18:00:00'),
  (2, '2026-NOV', 'ayanda', 1, '2026-11-30 18:00:00'),
  (3, '2026-DEC', 'ayanda', 0, '2026-12-05 18:00:00');

INSERT INTO tbl_online_vouchers (tov_batchno, tov_meter_number, tov_tariff, tov_number_of_transaction, tov_unit_sold, tov_cost_of_energy, tov_activation_amount, tov_monthly_amount, tov_total) VALUES
  ('2026-OCT', '10000000001', 'Domestic', 4, 70.00, 150.00, 11.50, 23.00, 150.00),
  ('2026-NOV', '10000000001', 'Domestic', 3, 50.00, 100.00, 23.00, 46.00, 100.00),
  ('2026-NOV', '10000000002', 'Domestic', 2, 80.00, 200.00, 0.00, 11.50, 200.00),
  ('2026-NOV', '20000000001', 'Commercial', 10, 300.00, 500.00, 5.75, 5.75, 500.00),
  ('2026-DEC', '10000000001', 'Domestic', 9, 400.00, 999.00, 0.00, 0.00, 999.00);

INSERT INTO tbl_vat_invoices (tvi_control_id, tvi_batchno, tvi_inv_no, tvi_inv_date, tvi_monthly_incl, tvi_monthly_excl, tvi_monthly_vat, tvi_activation_incl, tvi_activation_excl, tvi_activation_vat, tvi_comp_name, tvi_address) VALUES
  ('C002', '2026-NOV', '2026-NOV-1', '2026-11-30', 11.50, 10.00, 1.50, 0.00, 0.00, 0.00, 'Baobab Rentals', '4 Main Road, Durban');

INSERT INTO tbl_account_ledger (tal_date, tal_meter_number, tal_batch_no, tal_particular, tal_amount) VALUES
  ('2026-09-15', '10000000001', '2026-SEP', 'Debt', -40.00),
  ('2026-10-31', '10000000001', '2026-OCT', 'Debt', -100.00),
  ('2026-10-31', '20000000001', '2026-OCT', 'Debt', -50.00),
  ('2026-11-05', '10000000001', '2026-OCT', 'Recovery', 60.00),
  ('2026-11-30', '10000000001', '2026-NOV', 'Debt', -30.00),
  ('2026-12-02', '20000000001', '2026-NOV', 'Recovery', 50.00),
  ('2026-12-06', '10000000002', '2026-DEC', 'Debt', -20.00);
